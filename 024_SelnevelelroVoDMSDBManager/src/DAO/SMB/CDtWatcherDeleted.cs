/*
 * Handles a path the watcher reports as deleted. It looks the path up with the select command,
 * then removes it through the folder or the document delete command depending on whether it was a
 * directory. Afterwards it updates the exclude state for the same path. All three inner commands
 * are created once per instance and run on the connection passed to ExecuteInnerTran.
 */
using System.Data.Common;
using System.Reflection;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
	public class CDtWatcherDeleted : AbstractDaoSql<CDtWatcherDeleted.Param, int>
	{
		static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
		/// <summary>
		/// Command objects reused on every call; their Parameters are overwritten before each run.
		/// </summary>
		CDtWatcherSelect m_sel = new CDtWatcherSelect();
		CDtWatcherDelFolder m_delfolder = new CDtWatcherDelFolder();
		CDtWatcherDelDoc m_deldoc = new CDtWatcherDelDoc();

		public class Param
		{
			public string Path { get; set; }
		}

		public CDtWatcherDeleted() : base(false) {}
		protected override Param NewParameters() { return new Param(); }

		/// <summary>
		/// The result starts at -1; the delete's count replaces it and a successful exclude-state
		/// update adds 1. For example, a document delete reporting 3 with the update succeeding
		/// returns 4, and an unknown path with the update succeeding returns 0.
		/// </summary>
		protected internal override int ExecuteInnerTran( DbConnection con )
		{
			s_logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().Name, "{0} - DbConnection : {1}", GetType().Name, con != null ? con.ConnectionString : "null" );

			try {
				var r = -1;
				CDtWatcherSelect.OutParams outParam = null;
				// The raw path goes to the select; the deletes then use the location and leaf name
				// it returns, not the raw path.
				using( var cmd = InternalConnectedCmd( con, m_sel ) ) {
					m_sel.Parameters.EncodedAbsLocation = this.Parameters.Path;
					outParam = InternalExecuteParam( m_sel );
				}

				// The exclude-state update runs in both branches, so it happens even when the
				// select finds nothing.
				if( outParam != null ) {
					if( outParam.IsDirectory ) {
						using( var cmd = InternalConnectedCmd( con, m_delfolder ) ) {
							m_delfolder.Parameters.EncodedAbsLocation = outParam.EncodedAbsLocation;
							r = InternalExecuteParam( m_delfolder );
						}
					}
					else {
						using( var cmd = InternalConnectedCmd( con, m_deldoc ) ) {
							m_deldoc.Parameters.EncodedAbsLocation = outParam.EncodedAbsLocation;
							m_deldoc.Parameters.FileLeafName       = outParam.FileLeafName;
							r = InternalExecuteParam( m_deldoc );
						}
					}
				
					// Update ExcludeState
					if( updateExcludeState( con ) != -1 ) 
					{
						++r;
					}
				}
				else
				{
					// Update ExcludeState
					if( updateExcludeState( con ) != -1 ) 
					{
						++r;
					}
				}
				return r;
			}
			finally {
				// Placed in finally so the end is logged even when a command throws.
				s_logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// Returns -1 when the utility yields no command, otherwise the count from running it; the
		/// command is disposed in finally even if execution throws.
		/// </summary>
		private int updateExcludeState( DbConnection con )
		{
			int r = -1;
			CDtUpdateParentFolderCrawl cmd = null;
			try
			{
				cmd = CDtDAOCmdUtility.UpdateExcludeState( this.Parameters.Path, false );
				if( cmd != null )
				{
					using( DisposableCommand dcmd = InternalConnectedCmd( con, cmd ) ) 
					{
						r = InternalExecuteParam( cmd );
					}
				}
			}
			finally
			{
				if( cmd != null )
				{
					cmd.Dispose();
				}
			}
			return r;
		}

	}
}
