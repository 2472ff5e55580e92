/*
 * Defines a query command that returns temp rows whose FaxFileName is also in
 * SendHistoryManagement but whose Modified value differs. The rows it returns are the ones to
 * update. Both tables have the same column names, so the TSHM and SHM aliases qualify every
 * column, and the comma join with the FaxFileName equality in WHERE pairs the rows by file name.
 * The values come from the temp side, so callers get the newly crawled data; for example, file a
 * stored with one Modified time and crawled with another comes back with the crawled time, while
 * an unchanged time yields no row. The text is built once into COMMAND.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;


namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
	/// <summary>
	/// 送受信情報格納テーブルの一時と現在のテーブルの差分を取得するコマンド(Update用)
	/// </summary>
	public class CDtDiffSendHistoryUpdate : CDtDaoCommandQuery<IList<CDtDbmItemInfo>>
	{
		#region private定数

		/// <summary>SQLの別名記述</summary>
		private const String TEMP_SHM = "TSHM";
		/// <summary>SQLの別名記述</summary>
		private const String TEMP_SHM_DOT = TEMP_SHM + ".";
		/// <summary>SQLの別名記述</summary>
		private const String SHM = "SHM";
		/// <summary>SQLの別名記述</summary>
		private const String SHM_DOT = SHM + ".";

		/// <summary>コマンド文字列</summary>
		private static readonly String COMMAND = CreateSQL( "TempSendHistoryManagement", "SendHistoryManagement" );

		#endregion private定数

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtDiffSendHistoryUpdate() : base( false )
		{
		}

		#endregion コンストラクタ

		#region プロパティ

		/// <summary>
		/// このコマンドで使用する SQL ステートメントを取得、設定します
		/// </summary>
		public override String CommandText
		{
			get { return COMMAND; }
		}

		#endregion プロパティ

		#region 静的関数

		/// <summary>
		/// SQL文字列を生成してテーブルオブジェクトに格納する
		/// </summary>
		/// <returns>String型のSQL文字列</returns>
		internal static String CreateSQL( String i_tempTable, String i_compTable )
		{
			// 送受信クラスによると、
			// 最終更新時刻は以前と異なる場合は変更
			// そのほかの時刻は同一のため、変更しない

			// ------------ SQL ------------
			// ▼ SELECT
			//     TSHM.FaxSendYear,
			//     TSHM.FaxSendMonth,
			//     TSHM.FaxSendDay,
			//     TSHM.FaxFileName,
			//     TSHM.FaxFolderIndex,
			//     TSHM.Modified
			// FROM
			//     TempSendHistoryManagement TSHM,
			//     SendHistoryManagement SHM
			// WHERE
			//     (TSHM.FaxFileName = SHM.FaxFileName)
			// AND (TSHM.Modified != SHM.Modified)
			// ------------ SQL ------------
			return
				DaoUtility.AND(
					DaoUtility.WHERE(
						DaoUtility.FROM(
							DaoUtility.SELECT( new StringBuilder( ) )
								.Append( TEMP_SHM_DOT ).Append( CDtCreateSendHistoryManagementTable.Columns.FaxSendYear ).Append( "," )
								.Append( TEMP_SHM_DOT ).Append( CDtCreateSendHistoryManagementTable.Columns.FaxSendMonth ).Append( "," )
								.Append( TEMP_SHM_DOT ).Append( CDtCreateSendHistoryManagementTable.Columns.FaxSendDay ).Append( "," )
								.Append( TEMP_SHM_DOT ).Append( CDtCreateSendHistoryManagementTable.Columns.FaxFileName ).Append( "," )
								.Append( TEMP_SHM_DOT ).Append( CDtCreateSendHistoryManagementTable.Columns.FaxFolderIndex ).Append( "," )
								.Append( TEMP_SHM_DOT ).Append( CDtCreateSendHistoryManagementTable.Columns.Modified )
							)
							.Append( i_tempTable ).Append( " " ).Append( TEMP_SHM ).Append( "," )
							.Append( i_compTable ).Append( " " ).Append( SHM )
					)
					.Append( TEMP_SHM_DOT ).Append( CDtCreateSendHistoryManagementTable.Columns.FaxFileName ).Append( "=" )
					.Append( SHM_DOT ).Append( CDtCreateSendHistoryManagementTable.Columns.FaxFileName )
				)
				.Append( TEMP_SHM_DOT ).Append( CDtCreateSendHistoryManagementTable.Columns.Modified ).Append( "!=" )
				.Append( SHM_DOT ).Append( CDtCreateSendHistoryManagementTable.Columns.Modified )
				.ToString( );
		}

		#endregion 静的関数
		
		#region protected関数

		/// <summary>
		/// 返却値型のアダプタメソッドです。このクラスを継承する場合はオーバーライドしてください。
		/// また、引数については
		///  - 同じ返却値のReadメソッドを追加する予定がある場合は、そのまま(型変更なし)
		///  - 違う返却値もしくは同じ返却値を変更する場合は、
		///      CDtAbstractDaoCommandExecuteReadRows&lt;Param, T>クラスを継承して、
		///      CDtAbstractDaoCommand&lt;Param, TResult>を使って
		///      型指定している箇所を型を変更してください
		/// </summary>
		/// <param name="r">DbDataReaderオブジェクト</param>
		/// <returns>返却値</returns>
		protected override IList<CDtDbmItemInfo> Read( DbDataReader r )
		{
			if( r == null ) { throw new ArgumentNullException( "r" ); }
			IList<CDtDbmItemInfo> result = new List<CDtDbmItemInfo>( );

			while( r.Read( ) )
			{
				Int32 i = 0;
				// A row with a NULL FaxSendYear is skipped; the remaining reads follow the SELECT
				// column order.
				if( !( r.IsDBNull( i ) ) )
				{
					CDtDbmItemInfo row = new CDtDbmItemInfo( );
					row.FaxSendYear = r.GetInt64( i++ );
					row.FaxSendMonth = r.GetInt64( i++ );
					row.FaxSendDay = r.GetInt64( i++ );
					row.FaxFileName = r.GetString( i++ );
					row.FaxFolderIndex = r.GetInt32( i++ );
					// Modified is read only when it is not NULL; otherwise the new item keeps its
					// default value.
					if( !( r.IsDBNull( i ) ) ) { row.Modified = r.GetDateTime( i++ ); }

					result.Add( row );
				}
			}

			// When no file name has a changed Modified value, an empty list is returned, never
			// null.
			return result;
		}

		#endregion protected関数
	}
}
