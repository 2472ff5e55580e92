/*
 * Deletes a folder together with the annotations and thumbnails of its documents, the documents
 * themselves, and finally the Folder row whose EncodedAbsLocation equals the single parameter.
 * Documents are matched by joining Folder and Document on FolderId, so only those whose FolderId
 * is that folder's are touched. The batch text is built once and run as a non-query.
 * CDtWatcherDeleted uses it when a removed path resolves to a directory.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using SQL = Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL.DaoUtility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
	public class CDtWatcherDelFolder : CDtAbstractDaoCommand<CDtWatcherDelFolder.Param, int>
	{
		static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
		static readonly DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;

		const string TABLE_NAME = "Annotation";
		/// <summary>
		/// The nested helper calls put the innermost text first, giving four statements in order:
		/// Annotation, Thumbnail and Document rows tied to the folder, then the Folder row. The
		/// Document delete selects by FolderId rather than DocumentId. The Folder row goes last
		/// because each earlier subquery joins on it and would find nothing once it is gone.
		/// </summary>
		static readonly string COMMAND = SQL.WHERE(SQL.DELETE(
				SQL.AND(SQL.WHERE(SQL.FROM(SQL.SELECT(SQL.IN(SQL.WHERE(SQL.DELETE(
					SQL.AND(SQL.WHERE(SQL.FROM(SQL.SELECT(SQL.IN(SQL.WHERE(SQL.DELETE(
						SQL.AND(SQL.WHERE(SQL.FROM(SQL.SELECT(SQL.IN(SQL.WHERE(SQL.DELETE(new StringBuilder(), TABLE_NAME ))
							.Append( CDtCreateDocTable.Columns.DocumentId ))
							.Append("("))
							.Append("d." ).Append( CDtCreateDocTable.Columns.DocumentId ))
							.Append("Folder" ).Append( " f," )
							.Append("Document") .Append( " d" ))
							.Append(" f." ).Append( CDtCreateFolderTable.Columns.FolderId ).Append( "=d." ).Append( CDtCreateDocTable.Columns.FolderId ))
							.Append(" f." ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation ).Append( "=@" ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation )
							.Append( ")" ).Append( ";" ),
						"Thumbnail"))
						.Append( CDtCreateDocTable.Columns.DocumentId))
						.Append( "(" ))
						.Append( "d." ).Append( CDtCreateDocTable.Columns.DocumentId))
						.Append( "Folder" ).Append( " f," )
						.Append( "Document").Append( " d" ))
						.Append( " f." ).Append( CDtCreateFolderTable.Columns.FolderId ).Append( "=d." ).Append( CDtCreateDocTable.Columns.FolderId ))
						.Append( "f." ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation ).Append( "=@" ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation )
						.Append( ")" ).Append( ";" ),
					"Document" ))
						.Append( CDtCreateDocTable.Columns.FolderId ))
						.Append( "(" ))
						.Append( "f." ).Append( CDtCreateFolderTable.Columns.FolderId ))
						.Append( "Folder" ).Append( " f," )
						.Append( "Document" ).Append( " d" ))
						.Append( " f." ).Append( CDtCreateFolderTable.Columns.FolderId ).Append( "=d." ).Append( CDtCreateDocTable.Columns.FolderId ))
						.Append( "f." ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation ).Append( "=@" ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation )
						.Append( ")" ).Append( ";" ),
					"Folder" ))
				.Append(   CDtCreateFolderTable.Columns.EncodedAbsLocation).Append( "=@" ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation ).Append( ";" )
				.ToString();

		/// <summary>
		/// Holds only the folder location; no leaf name is needed since every document of the
		/// folder is removed.
		/// </summary>
		public class Param
		{
			public string EncodedAbsLocation { get; set; }
		}
		public CDtWatcherDelFolder() : base( false ) { }
		public override string CommandText { get { return COMMAND; } }
		protected override Param NewParameters() { return new Param(); }
		/// <summary>
		/// The single parameter is referenced by all four statements and is bound once by name at
		/// index 0.
		/// </summary>
		protected override void CreateParameters()
		{
			ParameterAdd( "@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, FT[3] );
		}
		/// <summary>
		/// Writes the location into index 0 and logs it; both arguments must be non-null.
		/// </summary>
		protected override void SetDbParameters( DbParameterCollection dbParameters, Param parameters )
		{
			if( dbParameters == null ) { throw new ArgumentNullException( "dbParameters" ); }
			if( parameters == null ) { throw new ArgumentNullException( "parameters" ); }

			dbParameters[0].Value = parameters.EncodedAbsLocation;
			s_logger.LogDbParameters( GetType().Name, dbParameters );
		}

		/// <summary>
		/// Executes the batch with no reader and returns the provider's affected-row count.
		/// </summary>
		protected internal override int ExecuteDb( DbCommand cmd )
		{
			if( cmd == null ) { throw new ArgumentNullException( "cmd" ); }
			return cmd.ExecuteNonQuery();
		}
	}
}
