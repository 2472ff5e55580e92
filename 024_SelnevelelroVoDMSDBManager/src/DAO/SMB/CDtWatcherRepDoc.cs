/*
 * Inserts or replaces the Document row for a file on disk and returns the row's DocumentId and
 * extended-info state. The REPLACE reuses the id of an existing document with the same folder
 * location and leaf name. It looks up the FolderId from the folder's location, so the folder row
 * is expected to exist; otherwise that subquery yields NULL. Values come from a FileInfo in
 * SetDbParameters, and Read takes the row returned by the trailing SELECT.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;
using SQL = Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL.DaoUtility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
	public class CDtWatcherRepDoc : CDtDaoCommandQuery<CDtWatcherRepDoc.Param, CDtWatcherRepDoc.OutParam>
	{
		static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
		/// <summary>
		/// Document column names and types, in matching order; the REPLACE lists every name from
		/// index 0 and supplies parameters from index 2.
		/// </summary>
		static readonly string[] D = CDtCreateDocTable.COLUMNES;
		static readonly DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;

		const string F_TABLE_NAME = "Folder";
		static readonly DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;

		const string TABLE_NAME = "Document";
		/// <summary>
		/// Read from the inside out: REPLACE INTO Document with all columns, then VALUES whose
		/// first two entries are subqueries for the existing DocumentId and the FolderId, followed
		/// by '@' placeholders for the columns from index 2. A second statement then selects
		/// DocumentId and ExtendedInfoState of the row at last_insert_rowid(), the SQLite rowid of
		/// the row just written.
		/// </summary>
		static readonly string COMMAND = SQL.WHERE(SQL.FROM(SQL.SELECT(SQL.AppendCols(SQL.WHERE(SQL.FROM(SQL.SELECT(SQL.AND(SQL.AND(SQL.WHERE(SQL.FROM(SQL.SELECT(SQL.VALUES(SQL.AppendCols(SQL.REPLACE(new StringBuilder(), TABLE_NAME).Append("("),
								   D, 0).Append(")")
								).Append("(").Append("(")
					).Append("d.").Append( CDtCreateDocTable.Columns.DocumentId )
					).Append( F_TABLE_NAME ).Append( " f," )
					.Append( TABLE_NAME ).Append( " d")
					).Append( "f." ).Append( CDtCreateFolderTable.Columns.FolderId).Append( "=d." ).Append( CDtCreateDocTable.Columns.FolderId )
					).Append( "f." ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation).Append( "=@" ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation )
					).Append( "d." ).Append( CDtCreateDocTable.Columns.FileLeafName).Append( "=@" ).Append( CDtCreateDocTable.Columns.FileLeafName )
					.Append(")," ).Append("(")
					).Append( CDtCreateFolderTable.Columns.FolderId )
					).Append(F_TABLE_NAME )
					).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation ).Append( "=@" ).Append( CDtCreateFolderTable.Columns.EncodedAbsLocation ).Append("),"),
				"@",
				D, 2).Append( ");")
					).Append(CDtCreateDocTable.Columns.DocumentId).Append( "," )
					.Append(CDtCreateDocTable.Columns.ExtendedInfoState)
					).Append(TABLE_NAME) ).Append(" ROWID = last_insert_rowid();")
					.ToString();

		public class Param
		{
			public FileInfo FileInfo { get; set; }
		}

		public class OutParam
		{
			public long DocumentId { get; set; }
			public DtExtendedInfoState ExtendedInfoState { get; set; }
		}

		public CDtWatcherRepDoc() : base(false)
		{ }
		public override string CommandText { get { return COMMAND; } }
		protected override void CreateParameters()
		{
			ParameterAdd( "@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, FT[3] );
			for( var i = 2; i < D.Length; ++i ) {
				ParameterAdd( "@"  + D[i], DT[i] );
			}
		}
		protected override Param NewParameters() { return new Param(); }
		/// <summary>
		/// Example: for a file named report.pdf, FileLeafName gets report.pdf and TitleName gets
		/// report. Times are stored as UTC file times. The two NeedGetExtended branches differ only
		/// in their third value: 1 when it returns true, 4 otherwise. The search columns take
		/// CIwString.ToSearchNormalize of the name and the extension. FileInfo must be set, since
		/// its members are read without a check.
		/// </summary>
		protected override void SetDbParameters( DbParameterCollection dbParameters, Param parameters )
		{
			if( dbParameters == null ) { throw new ArgumentNullException( "dbParameters" ); }
			if( parameters == null ) { throw new ArgumentNullException( "parameters" ); }

			var cnt = 0;
			dbParameters[cnt++].Value = parameters.FileInfo.DirectoryName;													// EncodedAbsLocation
			dbParameters[cnt++].Value = parameters.FileInfo.Name;															// FileLeafName
			var name = System.IO.Path.GetFileNameWithoutExtension( parameters.FileInfo.Name );
			dbParameters[cnt++].Value = name;																				// TitleName
			var ext = CDtDbmUtility.ExtensionWithoutDot( parameters.FileInfo );		// FileExtension
			dbParameters[cnt++].Value = ext;
			dbParameters[cnt++].Value = (int)parameters.FileInfo.Attributes;												// FileAttributes
			dbParameters[cnt++].Value = parameters.FileInfo.Length;															// FileSize
			dbParameters[cnt++].Value = parameters.FileInfo.CreationTime.ToFileTimeUtc();									// FileCreationTime
			dbParameters[cnt++].Value = parameters.FileInfo.LastWriteTime.ToFileTimeUtc();									// FileLastWriteTime
			if( CDtCrawler.NeedGetExtended( ext ) ) {
				dbParameters[cnt++].Value = null;																			// ThumbnailData
				dbParameters[cnt++].Value= null;																			// ExifData
				dbParameters[cnt++].Value = 1L;
			}
			else { 
				dbParameters[cnt++].Value = null;																			// ThumbnailData
				dbParameters[cnt++].Value = null;																			// ExifData
				dbParameters[cnt++].Value = 4L;	
			}
			dbParameters[cnt++].Value = CIwString.ToSearchNormalize( parameters.FileInfo.Name );				// RevFileLeafNameForSearch;
			dbParameters[cnt++].Value = CIwString.ToSearchNormalize( ext );	// ExtensionForSearch;
			s_logger.LogDbParameters( GetType().Name, dbParameters );
		}
		/// <summary>
		/// Returns null when the SELECT yields no row; column 0 is the id, and column 1 is read as
		/// a 64-bit integer and cast to the state enum.
		/// </summary>
		protected override OutParam Read( DbDataReader r )
		{
			if( r == null ) { throw new ArgumentNullException( "r" ); }
			OutParam result = null;
			if( r.Read() ) {
				result = new OutParam();
				result.DocumentId = r.GetInt64( 0 );
				result.ExtendedInfoState = (DtExtendedInfoState)r.GetInt64( 1 );
			}
			return result;
		}
	}
}
