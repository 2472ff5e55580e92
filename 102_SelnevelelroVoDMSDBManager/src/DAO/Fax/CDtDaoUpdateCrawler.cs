/*
 * Runs the periodic update pass that keeps one watched fax folder's send-history database in step
 * with the folder and its crawl XML. ExecuteInnerTran brackets the pass with Notification start
 * and stop and performance logging. updateCrawler then picks a path from the code returned by
 * checkCrawlXmlAndUpdate: -2 hands over to the inherited diffCrawler; -1 refreshes processing
 * rows, flushes NotifyList, crawls again from the day before the last stored history and, when
 * such history existed, refreshes resend rows; 0 or more, or the -1 path with history, then
 * deletes rows older than ActiveSpan months and writes notifications. IsStop is checked between
 * phases, and the inherited NotifyList, IsSpot, InitialDate and RunState carry state from one
 * phase to the next.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;


namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    using Exception = System.Exception;
	/// <summary>
	/// 更新用クローラクラスです。
	/// 定期的に実行されるクローラです。
	/// </summary>
	public class CDtDaoUpdateCrawler : CDtDaoDiffCrawler
	{
		#region private定数

		/// <summary>
		/// 更新クローラ結果 : -1=通常の更新開始
		/// </summary>
		private const Int32 RESULT_CONTINUE_UPDATE_CRAWL = -1;

		/// <summary>
		/// 更新クローラ結果 : -2=差分処理を開始
		/// </summary>
		private const Int32 RESULT_START_DIFF_CRAWL = -2;

		#endregion private定数

		#region private静的変数

		/// <summary>Logging</summary>
		private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

		#endregion private静的変数

		#region private変数

		/// <summary>Delete用</summary>
		private CDtSelectSendHistoryManagementByStatus m_selectSHMStatus = new CDtSelectSendHistoryManagementByStatus();
		/// <summary>Insert用</summary>
		private CDtSelectSendHistoryManagementByResend m_selectSHMResend = new CDtSelectSendHistoryManagementByResend();
		/// <summary>Update用</summary>
		private CDtSelectSendHistoryManagementBySendDate m_selectSHMSendDate = new CDtSelectSendHistoryManagementBySendDate();
		/// <summary>SelectByLastSHM</summary>
		private CDtSelectLastSendHistoryManagement m_selectLastSHM = new CDtSelectLastSendHistoryManagement();
		/// <summary>Update用</summary>
		private CDtWatcherCreated m_create = new CDtWatcherCreated();
		/// <summary>Update用</summary>
		private CDtWatcherChanged m_change = new CDtWatcherChanged();

		#endregion private変数

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="dir">監視対象ディレクトリのパス</param>
		public CDtDaoUpdateCrawler( String dir ) : base( dir )
		{
		}

		#endregion コンストラクタ

		#region protected関数
		/// <summary>
		/// コネクション処理を実行します。
		/// </summary>
		/// <param name="con">コネクション</param>
		/// <returns>影響を受けた行数</returns>
		protected internal override Int32 ExecuteInnerTran( DbConnection con )
		{
            // The DataSource is used as the key for both the start and end performance entries, so
            // each pair matches; a null connection is logged as the text "null" instead of being
            // dereferenced.
            s_log.LogPerformanceStart("PollingCrawleDataCache(FAX) : Library Key={0}", con != null ? con.DataSource : "null");
            s_log.LogLocalFunctionStart(
                System.Reflection.MethodBase.GetCurrentMethod().Name,
                "{0} - DbConnection : {1}", this.GetType().Name, con == null ? "null" : con.ConnectionString);

			try
			{
				// Notification is started before the crawl and stopped in the finally block, so it
				// stops even when updateCrawler throws or returns early.
				Notification.Start( );
				return updateCrawler( con );
			}
			finally
			{
				Notification.Stop( );
                s_log.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
			    s_log.LogPerformanceEnd("PollingCrawleDataCache(FAX) : Library Key={0}", con != null ? con.DataSource : "null");
			}
		}

		#endregion protected関数

		#region private関数

		/// <summary>
		/// Returns the count of the last phase that ran and records each finished phase in state;
		/// for example, a full run with stored history leaves state as "Not
		/// started.Ph1-&gt;Ph2-&gt;Ph3-&gt;Ph4-&gt;Ph5".
		/// </summary>
		private Int32 updateCrawler( DbConnection con )
		{
			Int32 count = 0;
			String state = "Not started.";

			try
			{
				using( CDtStopWatch.StopWatch( DbName + ", Crawler Update" ) )
				{
					// The work runs only while RunState is FindBefore; in any other state count
					// stays 0, state stays "Not started." and the finally block still marks the
					// run Complete.
					if( RunState == State.FindBefore )
					{
						// 監視中のFaxのID操作XML内容とDBが一致しているかチェック
						count = checkCrawlXmlAndUpdate( con );
						state = "Ph1";

						// After each phase, IsStop ends the pass early with the count so far; the
						// finally block still clears NotifyList and logs.
						if( IsStop )
						{
							return count;
						}

						// 差分処理開始？
						if( count == RESULT_START_DIFF_CRAWL )
						{
							// IsSpot is cleared first, which is the same setting
							// crawlAfterLastHistory uses when the database has no history at all.
							IsSpot = false;
							count = diffCrawler( con );
							return count;
						}
						else
						{
							// exec gates the deletion and the span-limited notify; it stays true
							// for a 0 or positive result from the XML path and is turned off only
							// on the -1 path when no history row exists.
							Boolean exec = true;

							// 通常の更新開始？
							if( count == RESULT_CONTINUE_UPDATE_CRAWL )
							{
								// 送信履歴情報を更新する
								count += updateProcessingHistory( con );
								// After this phase, the NotifyList built so far is handed to the
								// crawl XML manager and then cleared, so those entries are not
								// passed again by the span-limited notify after Ph5.
								state += "->Ph2";

								// dtFax.iwduに通知する(DBは更新が発生していないため)
								CDtXmlManager.GetInstance( Dir, DtXmlType.Crawl ).AddNotifyInfoList( NotifyList );

								// NotifyListをクリアする
								NotifyList.Clear( );

								// ActiveSpan範囲内の送信予約履歴を取得して、
								// DBに履歴がない場合は追加し有る場合は変更チェックを行う
								count = crawlAfterLastHistory( con );
								state += "->Ph3";

								// IsSpot was set by crawlAfterLastHistory to true only when a last
								// history row was found, so resend rows are refreshed only from
								// the InitialDate it derived.
								if( IsSpot )
								{
									exec = true;

									// 再送履歴を更新する
									count += updateResendHistory( con );
									state += "->Ph4";

									if( IsStop )
									{
										return count;
									}
								}
								else
								{
									// With no stored history, old-row deletion and the
									// span-limited notify are skipped for this pass.
									exec = false;
								}
							}

							if( exec )
							{
								// 古い送信履歴を削除する
								count += deleteOldHistory( con );
								state += "->Ph5";

								if( IsStop )
								{
									return count;
								}

								// dtFax.iwduに通知する
								CDtXmlManager.GetInstance( Dir, DtXmlType.Crawl ).AddNotifyInfoList( NotifyList, ActiveSpan );
							}
						}
					}
				}
			}
			finally
			{
				// These run on every exit, including early returns and exceptions, so NotifyList
				// never carries entries into the next pass and RunState always ends as Complete.
				NotifyList.Clear( );
				RunState = State.Complete;

				// The summary line is written through LogError on every exit and includes the
				// phase trail, InitialDate and IsSpot for tracing how far the pass got.
				s_log.LogError(
					"-- {0}, {1} update result={2} state={3} initialDate={4} isSpot={5} --",
					DbName,
					this.GetType( ).Name,
					count,
					state,
					InitialDate.ToShortDateString( ),
					IsSpot
				);
			}

			return count;
		}

		/// <summary>
		/// 監視中のFaxのID操作XML内容とDBが一致しているかチェックして、一致していない場合
		/// XMLを再読込して更新します。
		/// 
		/// XMLまたはDBのエラーが発生した場合は全更新（开始日から现在日まで再度检索）。
		/// 一致している場合もしくは更新を実行した場合のみ、共通の更新処理を行います。
		/// </summary>
		/// <param name="con">コネクション</param>
		/// <returns>0=依存のない処理;-1=通常の処理開始;-2=差分処理を開始</returns>
		private Int32 checkCrawlXmlAndUpdate( DbConnection con )
		{
			// Returns -2 to start a diff crawl, -1 to run the normal update path, or the update
			// count from the notify XML when that XML can be trusted.
			Int32 count = 0;

			try
			{
                CDtXmlManager cm = CDtXmlManager.GetInstance(Dir, DtXmlType.Crawl);

                // A crawler span wider than the one stored in the XML means older months are not
                // covered yet; for example, an ActiveSpan of 6 against a stored span of 3 returns
                // -2 at once.
                if (ActiveSpan > cm.GetActiveSpan())
                {
                    count = RESULT_START_DIFF_CRAWL;
                    return count;
                }
                // 強制的に更新
                if (cm.GetForceUpdate())
                {
                    // The force flag is cleared before -1 is returned, so a single request forces
                    // only one update pass.
                    cm.SetForceUpdate(false);
                    count = RESULT_CONTINUE_UPDATE_CRAWL;
                    return count;
                }

                CDtNotifyInfo lastNotifyInfo = cm.GetLastNotifyInfo();

				if( lastNotifyInfo != null )
				{
                    CDtXmlManager cf = CDtXmlManager.GetInstance(Dir, DtXmlType.Crawl);
                    // If the crawl XML cannot be reloaded, the code falls back to the normal
                    // update path (-1) instead of using stale entries.
                    if (!cf.Reload(false))
                    {
                        s_log.LogError("dtFax.iwdb read error. continue update crawl.");
                        count = CDtDaoUpdateCrawler.RESULT_CONTINUE_UPDATE_CRAWL;
                        return count;
                    }

					// Finding the last recorded entry shows that the XML still runs on from what
					// was read before, so only the entries not yet notified are applied; otherwise
					// the code falls back to -1.
					if( cf.Contains( lastNotifyInfo ) )
					{
						IList<CDtNotifyInfo> notifyInfoList = cf.GetNotifyInfoListWithoutNotified( );
						count = updateFromNotifyXml( con, notifyInfoList );
					}
					else
					{
						s_log.LogError( "dtFax.iwdb not contains last insert data. continue update crawl." );
                        count = CDtDaoUpdateCrawler.RESULT_CONTINUE_UPDATE_CRAWL;
					}
				}
				else
				{
					s_log.LogError( "dtFax.iwdb not exists last insert data. continue update crawl." );
                    count = CDtDaoUpdateCrawler.RESULT_CONTINUE_UPDATE_CRAWL;
				}
			}
			catch( Exception ex )
			{
				// Any exception in this check, including one that reaches here from
				// updateFromNotifyXml, becomes -1, so the pass continues with the normal update
				// path instead of failing.
				s_log.LogError( "dtFax.iwdb check error. continue update crawl." );
				s_log.LogErrorException( ex );
                count = CDtDaoUpdateCrawler.RESULT_CONTINUE_UPDATE_CRAWL;
			}
			finally
			{
				// Logged in finally, so the result code is recorded for early returns as well.
				s_log.LogComment(
					2,
					"{0}, {1} checkCrawlXmlAndUpdate result={2}",
					DbName,
					this.GetType( ).Name,
					count
				);
			}

			return count;
		}


		/// <summary>
		/// dtFax.xmlの情報でdtFax.iwdbを更新
		/// </summary>
		/// <param name="con">コネクション</param>
		/// <param name="notifyInfoList">NotifyInfoDbクラスのIList</param>
		/// <returns>0=依存のない処理;-1=通常の処理開始;0>x=更新数</returns>
		private Int32 updateFromNotifyXml( DbConnection con, IList<CDtNotifyInfo> notifyInfoList )
		{
			Int32 count = 0;

			// The using scopes keep both the create and the change commands bound to con for the
			// whole loop over the entries.
			using( InternalConnectedCmd( con, m_create ) )
			{
				using( InternalConnectedCmd( con, m_change ) )
				{
					foreach( CDtNotifyInfo item in notifyInfoList )
					{
						// Entries whose path check returns null or empty are skipped without
						// logging.
						String path = item.GetFilePathWithCheck( Dir );

						if( !String.IsNullOrEmpty( path ) )
						{
							Int32 c = 0;
							try
							{
								// Entries whose folder lies before InitialDate are skipped with a
								// warning; an ArgumentException or IOException from the path
								// handling skips only that entry, while other exceptions leave the
								// method.
								if( !CDtFindFileFax.CheckPathAfterInitialDate( InitialDate, Path.GetDirectoryName( path ), Dir ) )
								{
									s_log.LogWarning( "dtFax.iwdb: NotifyFilePath is out of active span. Path={0}", path );
									continue;
								}
							}
							catch( ArgumentException ex )
							{
								s_log.LogError( "dtFax.iwdb: NotifyFilePath is illegal. Path={0} Message={1}", path, ex.Message );
								continue;
							}
							catch( IOException ex )
							{
								s_log.LogError( "dtFax.iwdb: NotifyFilePath is illegal. Path={0} Message={1}", path, ex.Message );
								continue;
							}

							// 新規ジョブ
                            if (item.UpdateType == DtUpdateType.Created)
                            {
                                // A Created entry is inserted as a new job through m_create, with
                                // the entry itself passed as OriginalSource.
                                m_create.Parameters.Path = path;
                                m_create.Parameters.RootPath = Dir;
                                m_create.Parameters.IsABox = Find.IsABox;
                                m_create.Parameters.OriginalSource = item;

                                c = m_create.Create(con);
                            }
                            // 変更
                            else if (item.UpdateType == DtUpdateType.Renamed)
                            {
                                // A Renamed entry is updated through m_change using the path with
                                // ".iwfu" appended.
                                m_change.Parameters.Path = path + ".iwfu";
                                m_change.Parameters.RootPath = Dir;
                                m_change.Parameters.IsABox = Find.IsABox;
                                m_change.Parameters.OriginalSource = item;

                                c = m_change.Update(con);
                            }
							else
							{
								// 対応していない
								count = -1;
								// Any other update type stops at once with -1, dropping the count
								// so far; updateCrawler reads -1 as RESULT_CONTINUE_UPDATE_CRAWL
								// and runs the full update path.
								return count;
							}

							// Only positive results are added, so a command returning 0 or a
							// negative value never lowers the total; for example, results 1, 0 and
							// 2 give 3.
							if( c > 0 )
							{
								count += c;
							}

							if( IsStop )
							{
								return count;
							}
						}
					}
				}
			}

			return count;
		}

		/// <summary>
		/// dtFax.xmlで送信中と通知されたジョブの情報を送受信クラスで取得した情報で更新
		/// </summary>
		/// <param name="con">コネクション</param>
		/// <returns>更新数</returns>
		private Int32 updateProcessingHistory( DbConnection con )
		{
			Int32 count = 0;

			IList<CDtDbmItemInfo> resultList = null;
			using( this.InternalConnectedCmd( con, m_selectSHMStatus ) )
			{
				// Selects the rows still marked Processing; the inherited UpdateRange then
				// refreshes them, unless IsStop is set in between, in which case 0 is returned.
				m_selectSHMStatus.Parameters.Status = DtFaxStatus.Processing;
				resultList = base.InternalExecuteParam( m_selectSHMStatus );
			}

			if( IsStop )
			{
				return count;
			}

			count = UpdateRange( con, resultList );

			s_log.LogComment( 2, "{0}, {1} updateProcessingHistory result={2}", DbName, GetType( ).Name, count );

			return count;
		}

		/// <summary>
		/// 最後の送信履歴以降の送信予約を取得して、
		/// DBに履歴がない場合は追加し有る場合は変更チェックを行います
		/// 
		/// 最後の送信履歴がない場合は全体を追加
		/// 最後の送信履歴がある場合は最後の送信履歴のflag,year,monthの前の日から開始
		/// </summary>
		/// <param name="con">コネクション</param>
		/// <returns>0=依存のない処理;-1=通常の処理開始;-2=差分処理を開始</returns>
		private Int32 crawlAfterLastHistory( DbConnection con )
		{
			Int32 count = 0;

			CDtDbmItemInfo resultList = null;
			using( this.InternalConnectedCmd( con, m_selectLastSHM ) )
			{
				// Fetches the single latest history row; a null result means the table has no
				// history.
				resultList = base.InternalExecuteParam( m_selectLastSHM );
			}

			// データベースに履歴がない場合は全て対象
			if( resultList == null )
			{
				IsSpot = false;
			}
			else
			{
				IsSpot = true;
				// The crawl restarts one day before the latest stored send date so that the last
				// day is crawled again; a row dated on the first of a month starts from the last
				// day of the previous month, because AddDays handles the rollover. A stored year,
				// month or day out of range makes the DateTime constructor throw.
				InitialDate = new DateTime( (Int32)resultList.FaxSendYear, (Int32)resultList.FaxSendMonth, (Int32)resultList.FaxSendDay ).AddDays( -1 );
			}

			// 履歴クローラを実行
			count = diffCrawler( con );

			s_log.LogComment( 2, "{0}, {1} crawlAfterLastHistory result={2}", DbName, GetType( ).Name, count );

			return count;
		}

		/// <summary>
		/// 再送信記録のファイルがあった場合
		/// DB上の送信結果を送信中に変更する
		/// </summary>
		/// <param name="con">コネクション</param>
		/// <returns>更新数</returns>
		private Int32 updateResendHistory( DbConnection con )
		{
			Int32 count = 0;

			IList<CDtDbmItemInfo> resultList = null;
			using( this.InternalConnectedCmd( con, m_selectSHMResend ) )
			{
				// Uses the InitialDate set just before by crawlAfterLastHistory as the lower bound
				// for the resend rows that UpdateRange then refreshes.
				m_selectSHMResend.Parameters.SendDate = InitialDate;
				resultList = base.InternalExecuteParam( m_selectSHMResend );
			}

			if( IsStop )
			{
				return count;
			}

			count = UpdateRange( con, resultList );

			s_log.LogComment( 2, "{0}, {1} updateResendHistory result={2}", DbName, GetType( ).Name, count );

			return count;
		}

		/// <summary>
		/// 送信日からスパン以上前の履歴を削除する
		/// </summary>
		/// <param name="con">コネクション</param>
		/// <returns>更新数</returns>
		private Int32 deleteOldHistory( DbConnection con )
		{
			Int32 count = 0;

			IList<CDtDbmItemInfo> resultList = null;
			using( this.InternalConnectedCmd( con, m_selectSHMSendDate ) )
			{
				// The cutoff is today minus ActiveSpan whole months; for example, an ActiveSpan of
				// 3 selects relative to the date three months before today, and the selected rows
				// go to the inherited Delete.
				m_selectSHMSendDate.Parameters.SendDate = DateTime.Today.AddMonths( -(Int32)ActiveSpan );
				resultList = base.InternalExecuteParam( m_selectSHMSendDate );
			}

			if( IsStop )
			{
				return count;
			}

			count = Delete( con, resultList );

			s_log.LogComment( 2, "{0}, {1} deleteOldHistory result={2}", DbName, GetType( ).Name, count );

			return count;
		}

		#endregion private関数

		#region Dispose

		/// <summary>
		/// Dispose(bool disposing)を継承する場合はオーバーライドしてください。破棄タイミングを指定できます
		///  - 完全な破棄の場合は disposing=true で base.Dispose( disposing ) を実行
		///  - デストラクタにより破棄される場合は disposing=false で base.Dispose( disposing ) を実行
		/// </summary>
		/// <param name="disposing">true⇒完全な破棄;false⇒デストラクタにより破棄</param>
		protected override void Dispose( Boolean disposing )
		{
			// Commands are disposed only on an explicit dispose; each field is set to null
			// afterwards so a second Dispose call skips it, and the base class is disposed last.
			if( disposing )
			{
				if( m_create != null ) { m_create.Dispose( ); }
				m_create = null;

				if( m_change != null ) { m_change.Dispose( ); }
				m_change = null;

                if (m_selectSHMStatus != null) { m_selectSHMStatus.Dispose(); }
                m_selectSHMStatus = null;

                if (m_selectSHMResend != null) { m_selectSHMResend.Dispose(); }
                m_selectSHMResend = null;

                if (m_selectSHMSendDate != null) { m_selectSHMSendDate.Dispose(); }
                m_selectSHMSendDate = null;

                if (m_selectLastSHM != null) { m_selectLastSHM.Dispose(); }
                m_selectLastSHM = null;
			}

			base.Dispose( disposing );
		}

		#endregion Dispose

	}
}
