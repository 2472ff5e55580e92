/*
 * Opens the data manager's variable database for page export only when it is not open yet.
 * DisConnect closes it only when this object opened it, so a database opened elsewhere stays open.
 * Connect and DisConnect bracket an export; in between, SetRecordIndex selects the record and
 * GetDBInstance hands out the database. SetAdaptDBAccessForExportPage, called before Connect, sets
 * a callback to run right after opening and a flag that keeps the database open at DisConnect.
 */
using System;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Outside
{
	/// <summary>ページのエクスポートのためのデータベースへのアクセスを補助するクラス</summary>
	internal class CDtDBAccessorForExportPage
	{
		#region フィールド宣言

		/// <summary>可変データマネージャ</summary>
		private CDtVariableDataManager m_VariableDataManager ;

		/// <summary>データマネージャ内のデータベースを自分で開いたかどうか</summary>
		private bool m_OpenedByMyself ;

		/// <summary>
		/// The callback runs only right after this object has opened the database itself. Null
		/// means no callback.
		/// </summary>
		private Action _onConnectAction;
		/// <summary>
		/// When true, DisConnect skips Close but still clears the ownership flag.
		/// </summary>
		private bool m_NotCloseDataBase;
		#endregion

		#region コンストラクタ

		/// <summary>
		/// CDtDBAccessorForExportPage の新しいインスタンスを初期化する
		/// </summary>
		/// <param name="dataManager">可変データマネージャ</param>
		internal CDtDBAccessorForExportPage( CDtVariableDataManager dataManager )
		{
			m_VariableDataManager = dataManager ;
			m_OpenedByMyself = false ;
			_onConnectAction = null;
			m_NotCloseDataBase = false;
		}

		#endregion

		#region 内部メソッド

		/// <summary>
		/// データマネージャ内のデータベースに接続する。
		/// </summary>
		internal void Connect( )
		{
			CDtVariableDataBase dataBase = m_VariableDataManager.VariableDataBase ;

			try
			{
				if ( ! dataBase.IsOpened( ) )
				{
					// Ownership is recorded before Open, so DisConnect knows it is responsible for
					// this database.
					m_OpenedByMyself = true ;
					dataBase.Open( dataBase.FilePath ) ;
					// After opening, the table named in CurrentTableName is selected as the data
					// table.
					dataBase.SetDataTable( dataBase.CurrentTableName ) ;
					if ( _onConnectAction != null )
					{
						_onConnectAction( ) ;
					}
				}
			}
			catch ( Exception e )
			{
				// Any failure in opening, selecting the table or the callback is logged. The
				// database is closed if it did open, and the exception is rethrown with throw; so
				// the original stack trace is kept.
				CDtDefines.Logger.LogErrorException( e ) ;
				if( dataBase.IsOpened() )
				{
					dataBase.Close( ) ;
				}
				throw ;
			}
		}

		/// <summary>
		/// データマネージャ内のデータベースから切断する。データベースを閉じない設定の場合は切断しない。
		/// </summary>
		internal void DisConnect( )
		{
			if ( m_OpenedByMyself )
			{
				if ( ! m_NotCloseDataBase ) m_VariableDataManager.VariableDataBase.Close( ) ;
				// The flag is cleared whether or not Close ran, so a second DisConnect does
				// nothing.
				m_OpenedByMyself = false ;
			}
		}

		/// <summary>
		/// 指定されたレコードにレコード番号を設定する。
		/// </summary>
		/// <param name="recordIndex">レコード番号</param>
		internal void SetRecordIndex( int recordIndex )
		{
			// The index goes straight to the database with no range check here.
			m_VariableDataManager.VariableDataBase.RecordIndex = recordIndex ;
		}

		/// <summary>
		/// 可変情報を取得するために自分が借りているデータベースを受け渡す。
		/// </summary>
		/// <returns>データベース</returns>
		internal CDtVariableDataBase GetDBInstance( )
		{
			return m_VariableDataManager.VariableDataBase ;
		}

		/// <summary>
		/// Only the next Connect that actually opens the database uses the callback. The flag is
		/// read at DisConnect.
		/// </summary>
		internal void SetAdaptDBAccessForExportPage( Action connectedAction , bool notCloseDataBase )
		{
			_onConnectAction = connectedAction ;
			m_NotCloseDataBase = notCloseDataBase ;
		}

		#endregion
	}
}
