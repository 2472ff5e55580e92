/*
 * Deletes one file's records from the Annotation, Thumbnail and Document tables. The document is
 * found by its folder's encoded location and its leaf name. The SQL batch is built once into a
 * static string. CreateParameters declares the two named parameters, SetDbParameters fills them
 * from a Param, and ExecuteDb runs the batch without reading rows. CDtWatcherDeleted uses this
 * command when a removed path resolves to a file.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using SQL = Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL.DaoUtility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
	public class CDtWatcherDelDoc : CDtAbstractDaoCommand<CDtWatcherDelDoc.Param, int>
	{
		static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
		/// <summary>
		/// Column type tables of the Folder and Document tables, indexed by column position; only
		/// the types at Folder position 3 and Document position 2 are used here.
		/// </summary>
		static readonly DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;
		static readonly DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;

		/// <summary>
		/// Names only the first table the batch deletes from; the Thumbnail and Document names are
		/// passed inline further down.
		/// </summary>
		const string TABLE_NAME = "Annotation";
		static readonly string COMMAND = SQL.AND(SQL.AND(SQL.WHERE(SQL.FROM(SQL.SELECT(SQL.IN(SQL.WHERE(SQL.DELETE(
												SQL.AND(SQL.AND(SQL.WHERE(SQL.FROM(SQL.SELECT(SQL.IN(SQL.WHERE(SQL.DELETE(
													SQL.AND(SQL.AND(SQL.WHERE(SQL.FROM(SQL.SELECT(SQL.IN(SQL.WHERE(SQL.DELETE(new StringBuilder(), TABLE_NAME ))
															.Append( CDtCreateDocTable.Columns.DocumentId ))
															.Append("("))
															.Append("d." ).Append( CDtCreateDocTable.Columns.DocumentId ))
															.Append("Folder" ).Append( " f," )
															.Append("Document") .Append( " d" ))
															.Append(" f." ).Append( CDtCreateFolderTable.Columns.FolderId ).Append( "=d." ).Append( CDtCreateDocTable.Columns.FolderId ))
															.Append(" f." ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation ).Append( "=@" ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation ))
															.Append(" d." ).Append(CDtCreateDocTable.Columns.FileLeafName) .Append( "=@" ).Append( CDtCreateDocTable.Columns.FileLeafName )
															.Append( ")" ).Append( ";" ),
														"Thumbnail"))
														.Append( CDtCreateDocTable.Columns.DocumentId))
														.Append( "(" ))
														.Append( "d." ).Append( CDtCreateDocTable.Columns.DocumentId))
														.Append( "Folder" ).Append( " f," )
														.Append( "Document").Append( " d" ))
														.Append( " f." ).Append( CDtCreateFolderTable.Columns.FolderId ).Append( "=d." ).Append( CDtCreateDocTable.Columns.FolderId ))
														.Append( "f." ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation ).Append( "=@" ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation ))
														.Append(" d." ).Append(CDtCreateDocTable.Columns.FileLeafName) .Append( "=@" ).Append( CDtCreateDocTable.Columns.FileLeafName )
														.Append( ")" ).Append( ";" ),
													"Document" ))
												.Append(   CDtCreateDocTable.Columns.DocumentId))
												.Append( "(" ))
												.Append( "d." ).Append( CDtCreateDocTable.Columns.DocumentId))
												.Append( "Folder" ).Append( " f," )
												.Append( "Document").Append( " d" ))
												.Append( " f." ).Append( CDtCreateFolderTable.Columns.FolderId ).Append( "=d." ).Append( CDtCreateDocTable.Columns.FolderId ))
												.Append( "f." ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation ).Append( "=@" ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation ))
												.Append(" d." ).Append(CDtCreateDocTable.Columns.FileLeafName) .Append( "=@" ).Append( CDtCreateDocTable.Columns.FileLeafName )
												.Append( ")" ).Append( ";" )
												.ToString();

		/// <summary>
		/// Input values: the folder location as stored in Folder.EncodedAbsLocation and the file
		/// name as stored in Document.FileLeafName.
		/// </summary>
		public class Param
		{
			public string EncodedAbsLocation { get; set; }
			public string FileLeafName { get; set; }
		}
		public CDtWatcherDelDoc() : base( false ) { }
		public override string CommandText { get { return COMMAND; } }
		protected override Param NewParameters() { return new Param(); }
		/// <summary>
		/// The order of the two adds fixes the indexes SetDbParameters writes to: 0 is the location
		/// and 1 the leaf name. Each name is declared once even though the batch refers to it three
		/// times.
		/// </summary>
		protected override void CreateParameters()
		{
			ParameterAdd( "@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, FT[3] );
			ParameterAdd( "@" + CDtCreateDocTable.Columns.FileLeafName, DT[2] );
		}
		/// <summary>
		/// Fills the parameters by position, then logs their values; both arguments must be
		/// non-null.
		/// </summary>
		protected override void SetDbParameters( DbParameterCollection dbParameters, Param parameters )
		{
			if( dbParameters == null ) { throw new ArgumentNullException( "dbParameters" ); }
			if( parameters == null ) { throw new ArgumentNullException( "parameters" ); }

			dbParameters[0].Value = parameters.EncodedAbsLocation;
			dbParameters[1].Value = parameters.FileLeafName;
			s_logger.LogDbParameters( GetType().Name, dbParameters );
		}

		/// <summary>
		/// Runs the whole three-statement batch as one non-query and returns the count the provider
		/// reports for it.
		/// </summary>
		protected internal override int ExecuteDb( DbCommand cmd )
		{
			if( cmd == null ) { throw new ArgumentNullException( "cmd" ); }
			return cmd.ExecuteNonQuery();
		}
	}
}
