/*
 * Defines a query command that finds the FaxSendHistoryId of each SendHistoryManagement row whose
 * FaxFileName no longer appears in TempSendHistoryManagement. The rows it returns are the ones to
 * delete. CreateSQL nests DaoUtility calls so that the innermost SELECT writes first and each
 * outer call carries on with the same builder, producing the text from the inside out. The text is
 * built once into the static COMMAND field. For example, if the current table holds files a, b and
 * c and the temp table holds a and c, EXCEPT leaves b, and IN returns the id of every current row
 * named b.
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
	/// 送受信情報格納テーブルの一時と現在のテーブルの差分を取得するコマンド(Delete用)
	/// </summary>
	public class CDtDiffSendHistoryDelete : CDtDaoCommandQuery<IList<CDtDbmItemInfo>>
	{
		#region private定数

		/// <summary>コマンド文字列</summary>
		private static readonly String COMMAND = CreateSQL( "TempSendHistoryManagement", "SendHistoryManagement" );

		#endregion private定数

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtDiffSendHistoryDelete() : base( false )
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
			// ------------ SQL ------------
			// ▼ SELECT
			//     FaxSendHistoryId
			// FROM
			//     SendHistoryManagement
			// WHERE
			//     FaxFileName
			// IN
			// (
			//     SELECT
			//         FaxFileName
			//     FROM
			//         SendHistoryManagement
			//     EXCEPT
			//     SELECT
			//         FaxFileName
			//     FROM
			//         TempSendHistoryManagement
			// )
			// ------------ SQL ------------
			return
				DaoUtility.FROM(
					DaoUtility.SELECT(
						DaoUtility.EXCEPT(
							DaoUtility.FROM(
								DaoUtility.SELECT(
									DaoUtility.IN(
										DaoUtility.WHERE(
											DaoUtility.FROM(
												DaoUtility.SELECT( new StringBuilder( ) )
													.Append( CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId )
												)
												.Append( i_compTable )
											)
											.Append( CDtCreateSendHistoryManagementTable.Columns.FaxFileName )
										)
										.Append( "(" )
									)
									.Append( CDtCreateSendHistoryManagementTable.Columns.FaxFileName )
								)
								.Append( i_compTable )
						)
					)
					.Append( CDtCreateSendHistoryManagementTable.Columns.FaxFileName )
				)
				.Append( i_tempTable )
				.Append( ")" )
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
				// A row whose id column is NULL is skipped, so the list holds only real ids.
				if( !( r.IsDBNull( i ) ) )
				{
					CDtDbmItemInfo row = new CDtDbmItemInfo( );
					row.FaxSendHistoryId = r.GetInt64( i++ );

					result.Add( row );
				}
			}

			// When no rows differ, an empty list is returned, never null.
			return result;
		}

		#endregion protected関数
	}
}
