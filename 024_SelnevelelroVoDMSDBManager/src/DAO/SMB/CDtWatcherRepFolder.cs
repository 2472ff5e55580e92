/*
 * Inserts or replaces the Folder row for a directory, keeping its FolderId when a row with the
 * same EncodedAbsLocation already exists. Parameter values are taken from a DirectoryInfo, and the
 * command returns no rows.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using SQL = Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL.DaoUtility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
	public class CDtWatcherRepFolder : CDtDaoCommandNonQuery<CDtWatcherRepFolder.Param>
	{
		private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
		private static readonly string[] COLUMNES = CDtCreateFolderTable.COLUMNES;
		private static readonly DbType[] COLUMNES_TYPE = CDtCreateFolderTable.COLUMNES_TYPE;

		private const string TABLE_NAME = "Folder";
		private static readonly string COMMAND = 
			SQL.AppendCols(SQL.WHERE(SQL.FROM(SQL.SELECT(SQL.VALUES(SQL.AppendCols(SQL.REPLACE(new StringBuilder(), 
																				 TABLE_NAME).Append("("),
																	COLUMNES, 0).Append(")")
												  ).Append("(").Append("(")
								 ).Append(CDtCreateFolderTable.Columns.FolderId)
				).Append(TABLE_NAME)
				).Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("),"),
							  "@",
							  COLUMNES, 1).Append(" )")
				  .ToString();

		public class Param
		{
			public DirectoryInfo DirectoryInfo { get; set; }
		}

		public CDtWatcherRepFolder() : base(false) { }
		public override string CommandText { get { return COMMAND; } }
		protected override Param NewParameters() { return new Param(); }
		/// <summary>
		/// Parameters follow the Folder columns from position 1, so SetDbParameters must write
		/// values in that order.
		/// </summary>
		protected override void CreateParameters()
		{
			for( int i = 1; i < COLUMNES.Length; ++i ) {
				ParameterAdd( "@" + COLUMNES[i], COLUMNES_TYPE[i] );
            }
		}
		/// <summary>
		/// Example: for C:\data\photos, FolderName and LeafName both get photos and
		/// EncodedAbsLocation gets the full path. ExcludeState is written as 0 on every replace, so
		/// any earlier value is not kept. DirectoryInfo must be set, since it is read without a
		/// check.
		/// </summary>
		protected override void SetDbParameters( DbParameterCollection dbParameters, Param parameters )
		{
			if( dbParameters == null ) { throw new ArgumentNullException( "dbParameters" ); }
			if( parameters == null ) { throw new ArgumentNullException( "parameters" ); }

			int cnt = 0;
			dbParameters[cnt++].Value = parameters.DirectoryInfo.Name;			// FolderName
			dbParameters[cnt++].Value = parameters.DirectoryInfo.Name;			// LeafName
			dbParameters[cnt++].Value = parameters.DirectoryInfo.FullName;		// EncodedAbsLocation
			dbParameters[cnt++].Value = (int)parameters.DirectoryInfo.Attributes;	// FolderAttributes
			dbParameters[cnt++].Value = parameters.DirectoryInfo.CreationTime.ToFileTimeUtc();	// FolderCreationTime
			dbParameters[cnt++].Value = parameters.DirectoryInfo.LastWriteTime.ToFileTimeUtc();	// FolderLastWriteTime
			var searchName = CIwString.ToSearchNormalize(parameters.DirectoryInfo.Name);
			dbParameters[cnt++].Value = searchName;								// RevNameForSearch
			dbParameters[cnt++].Value = 0;										// ExcludeState

			s_logger.LogDbParameters( GetType().Name, dbParameters );
		}
	}
}
