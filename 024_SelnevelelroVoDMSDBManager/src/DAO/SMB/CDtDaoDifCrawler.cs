/*
 * Runs a differential crawl of one directory as a resumable state machine. It clears the temp
 * tables, records the crawl root, walks the rest of the tree into TempFolder and TempDocument in
 * committed batches, then runs one delete/update/insert compare against the live tables and clears
 * the temp tables again. RunState, held by the base class, is set inside each stage's transaction,
 * so a later call picks up at the stage it names. When thumbnail caching is on, cached thumbnails
 * and annotation texts from the shared ring dictionary are then merged into matching documents
 * under this directory.
 */
namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
	using Selnevel.elroVo.DMS.DBManager.SMB;
	using Selnevel.elroVo.DMS.DBManager.Utility;
	using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.IO;
	using System.Reflection;

	///<summary>
	///差分クロール用DAOクラス
	///</summary>
	public class CDtDaoDifCrawler : CDtAbstractDaoCrawler
	{
		///<summary>
		///CDtDbmLogging
		///</summary>
		private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

		///<summary>
		///フォルダテーブルへのデータ挿入処理
		///</summary>
		private CDtFindDataInsertTempFolder m_insFolder = new CDtFindDataInsertTempFolder();

		///<summary>
		///ドキュメントテーブルへのデータ挿入処理
		///</summary>
		private CDtFindDataInsertTempDoc m_insDoc = new CDtFindDataInsertTempDoc();

		///<summary>
		///削除処理
		///</summary>
		private CDtDifDelete m_del = new CDtDifDelete();

		///<summary>
		///更新処理
		///</summary>
		private CDtDifUpdate m_upd = new CDtDifUpdate();

		///<summary>
		///新規処理
		///</summary>
		private CDtDifInsert m_new = new CDtDifInsert();

		///<summary>
		///一時データ削除処理
		///</summary>
		private CDtDeleteTemp m_tdel = new CDtDeleteTemp();

		///<summary>
		///DocIDを取得する
		///</summary>
		private CDtSelectDocId m_selDocId = new CDtSelectDocId();

		///<summary>
		///差分データの Thumbnailテーブル取得処理
		///</summary>
		private CDtSelectThumbnail m_selThumb = new CDtSelectThumbnail();

		///<summary>
		///差分データの Thumbnailテーブル置き換え処理
		///</summary>
		private CDtReplaceThumbnail m_repThumb = new CDtReplaceThumbnail();

		///<summary>
		///差分データの Annocationテーブル差し替え処理
		///</summary>
		private CDtDeleteAnnotation m_delAno = new CDtDeleteAnnotation();

		///<summary>
		///差分データの Annocationテーブル差し替え処理
		///</summary>
		private CDtInsertAnnotation m_insAno = new CDtInsertAnnotation();

		///<summary>
		///差分データの Documentテーブルの拡張情報差す修正の為の更新処理
		///</summary>
		private CDtUpdateDocExt m_upDoc = new CDtUpdateDocExt();

		///<summary>
		///コンストラクタ。
		///</summary>
		///<param name="dir">ディレクトリ</param>
		public CDtDaoDifCrawler(string dir)
			: base(dir)
		{
		}

		/// <summary>
		/// 差分クロールを開始する。
		/// </summary>
		///<param name="con">コネクション</param>
		/// <returns>処理件数</returns>
		protected internal override int ExecuteInnerTran(DbConnection con)
		{
			// The library key logged here is the connection's DataSource, or the text "null" when
			// no connection is given.
			s_log.LogPerformanceStart("PollingCrawleDataCache : Library Key={0}", null != con ? con.DataSource : "null");
			s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "{0} - DbConnection : {1}", this.GetType().Name, null != con ? con.ConnectionString : "null");
			// The finally block logs the function end even when the crawl throws or returns early.
			try
			{
				return this.difCrawler(con);
			}
			finally
			{
				s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Each stage block runs only when RunState matches it, and each stage sets the next state.
		/// One call starting at FindBefoer can therefore run every stage through to Complete. The
		/// return value is the sum of the stages' row counts.
		/// </summary>
		private int difCrawler(DbConnection con)
		{
			int ret = 0;
			// A stop that is already requested returns 0 without touching the database.
			if (this.IsStop)
			{
				return ret;
			}

			using (var stpw = CDtStopWatch.StopWatch(this.DbName + ", Crawler Dif"))
			{
				using (var stpwSub = CDtStopWatch.StopWatch(this.DbName + ", Crawler Dif FindFirst"))
				{
					if (State.FindBefoer == this.RunState)
					{
						// Clears any temp rows left by an earlier run before the new root is
						// inserted.
						this.deleteTemp(con);

						ret = this.findRootTemp(con);
						// findRootTemp returns -1 when no root is found and 0 when nothing is
						// inserted. Either case ends the call here with RunState unchanged.
						if (ret < 1)
						{
							return ret;
						}

						if (this.IsStop)
						{
							return ret;
						}
					}

					if (State.FindStart == this.RunState)
					{
						// Added to the root count, so the total covers the root insert plus every
						// batch written.
						ret += this.findNextTemp(con);

						if (this.IsStop)
						{
							return ret;
						}
					}
				}

				using (var stpwSub = CDtStopWatch.StopWatch(this.DbName + ", Crawler Dif Compare"))
				{
					if (State.CompareTempStart == this.RunState)
					{
						ret += this.compare(con);
					}
				}

				// Temp rows are cleared only after compare has set Complete. A stop during the
				// find stages returns earlier and leaves them in place for the next call.
				if (State.Complete == this.RunState)
				{
					this.deleteTemp(con);
				}

				// サムネイル、注釈情報を更新
				if (CDtAnnotationUtility.IsThumbCacheValid)
				{
					// Reached whatever RunState is, as long as no stop or empty-root return was
					// taken above.
					this.updateThumbnailFromRingBuf(con);
				}
			}

			return ret;
		}

		/// <summary>
		/// Pipe経由で渡されたCacheデータを公開ドキュメントに反映する
		/// </summary>
		/// <param name="con">対象のデータベース</param>
		private void updateThumbnailFromRingBuf(DbConnection con)
		{
			// A missing ring dictionary, or one whose content is not a Dictionary<string,
			// CDtExtendedInfoContainer>, ends the method with no change.
			var ringBuf = CDtExtendedRequestManager.GetRingDictionary();
			if (ringBuf == null)
			{
				return;
			}

			var dic = ringBuf.GetDictionary() as Dictionary<string, CDtExtendedInfoContainer>;
			if (dic == null)
			{
				return;
			}

			foreach (string absPath in dic.Keys)
			{
				// Case-insensitive prefix match against this crawler's Dir. For example, Dir
				// C:\Docs and key c:\docs\sub\a.pdf match, and the lookup below uses folder path
				// c:\docs\sub with name a.pdf.
				if (absPath.StartsWith(this.Dir, StringComparison.OrdinalIgnoreCase))
				{
					string dirPath = Path.GetDirectoryName(absPath);

					// Each matching path gets its own transaction. It is committed only in the
					// branch where at least one thumbnail size is replaced.
					using (var trans = con.BeginTransaction(IsolationLevel.ReadCommitted))
					using (this.InternalConnectedCmd(con, this.m_selDocId))
					using (this.InternalConnectedCmd(con, this.m_selThumb))
					using (this.InternalConnectedCmd(con, this.m_repThumb))
					{
						// ドキュメントテーブル情報をセットする

						// SELECT ドキュメントID
						this.m_selDocId.Parameters.Path = dirPath;
						this.m_selDocId.Parameters.Name = Path.GetFileName(absPath);
						// A result of -1 means no Document row has that folder path and file name,
						// and the entry is skipped.
						long docId = this.InternalExecuteParam(this.m_selDocId);
						if (docId != -1)
						{
							// SELECT 選択されたドキュメントIdのサムネイル
							this.m_selThumb.Parameters.DocumentId = docId; // ドキュメント情報からIDを探索
							CDtDbmItemInfo dbItemInfo = this.InternalExecuteParam(this.m_selThumb);

							// All three sizes are compared against this single creation time of
							// the cache entry.
							long thumbCacheCreated = dic[absPath].ExtendedInfo.ThumbnaiCreateTime;
							byte[] thumbL = dic[absPath].ExtendedInfo.GetThumbnailL();
							bool isUpdateL = isUpdateThumbnail(dbItemInfo, thumbCacheCreated, thumbL, 'L');
							byte[] thumbM = dic[absPath].ExtendedInfo.GetThumbnailM();
							bool isUpdateM = isUpdateThumbnail(dbItemInfo, thumbCacheCreated, thumbM, 'M');
							byte[] thumbS = dic[absPath].ExtendedInfo.GetThumbnailS();
							bool isUpdateS = isUpdateThumbnail(dbItemInfo, thumbCacheCreated, thumbS, 'S');

							// 置き換え処理前の共通処理
							this.m_repThumb.Parameters.DocumentId = docId; // ドキュメント情報からIDを探索

							// 今回分のサイズでTRUEならサムネイルIdを取得してTRUE
							// それ以外はFALSE
							if (isUpdateL)
							{
								// ReplaceThumbnail sets only size, data and time, so it relies on
								// DocumentId having been set on m_repThumb just above.
								ReplaceThumbnail('L', thumbL, thumbCacheCreated);
							}

							if (isUpdateM)
							{
								ReplaceThumbnail('M', thumbM, thumbCacheCreated);
							}

							if (isUpdateS)
							{
								ReplaceThumbnail('S', thumbS, thumbCacheCreated);
							}

							// ドキュメントの情報更新、注釈情報の更新
							if (isUpdateL || isUpdateM || isUpdateS)
							{
								// Annotation情報の削除
								using (this.InternalConnectedCmd(con, this.m_delAno))
								{
									// All old annotations of the document are deleted before the
									// cached texts are inserted. When the cache holds no texts,
									// the document is left with none.
									this.m_delAno.Parameters = docId;
									this.InternalExecuteParam(this.m_delAno);
								}

								// Document情報の更新
								using (this.InternalConnectedCmd(con, this.m_upDoc))
								{
									using (this.InternalConnectedCmd(con, this.m_insAno))
									{
										// 新しいAnnotation情報の挿入
										string[] textArray = dic[absPath].ExtendedInfo.GetTexts();
										// A null or empty text array skips the insert but the
										// document update below still runs.
										if (textArray != null && textArray.Length > 0)
										{
											this.m_insAno.DocumentId = docId;
											this.m_insAno.SetParameters(textArray);
											this.InternalExecuteParam(this.m_insAno);
										}
									}

									// Copies the cache's annotation flag, page count and
									// extended-info state onto the Document row.
									this.m_upDoc.Parameters.DocumentId = docId;
									this.m_upDoc.Parameters.HasAnnotation = dic[absPath].ExtendedInfo.HasAnnotation;
									this.m_upDoc.Parameters.TotalPages = dic[absPath].ExtendedInfo.TotalPages;
									this.m_upDoc.Parameters.ExtendedInfoState = dic[absPath].ExtendedInfo.State;
									this.InternalExecuteParam(this.m_upDoc);
									// One commit covers the thumbnail replacements, the annotation
									// delete and insert, and the document update.
									trans.Commit();
								}
							}
						}
					}
				}

				// A stop is checked after each entry, so the remaining entries are left for a
				// later run.
				if (this.IsStop)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Thumbnail更新をするかどうか
		/// </summary>
		/// <param name="dbItemInfo">データベース情報</param>
		/// <param name="thumbCacheCreated">サムネイルキャッシュの作成時間</param>
		/// <param name="thumbnail">サムネイルデータ</param>
		/// <param name="size">サムネイルサイズ</param>
		/// <returns>TRUE:置き変えする必要性あり FALSE:変更する必要はない</returns>
		private static bool isUpdateThumbnail(CDtDbmItemInfo dbItemInfo, long thumbCacheCreated, byte[] thumbnail, char size)
		{
			// Returns true only when new data exists for this size and the database holds no time
			// for it that is equal or newer. The cases are no item info, no ThumbnailInfo
			// dictionary, no key for the size, or a stored time strictly less than the cache time.
			// For example, stored M=100 with cache 100 gives false, and cache 150 gives true. A
			// null thumbnail always gives false.
			bool isUpdate = false;
			if (null != thumbnail) // 今回分のサイズでTRUEならサムネイルIdを取得してTRUE
			{
				if (null != dbItemInfo)
				{
					Dictionary<char, long> pastThumbCacheCreatedDict = dbItemInfo.ThumbnailInfo as Dictionary<char, long>;
					if (null != pastThumbCacheCreatedDict)
					{
						if (!pastThumbCacheCreatedDict.ContainsKey(size) || pastThumbCacheCreatedDict[size] < thumbCacheCreated)
						{
							isUpdate = true;
						}
					}
					else // 前回の情報がDBにない場合、前回分のクロール時点では、対象ドキュメントはサムネイル処理が失敗していた。OR今回が初クロール。
					{
						isUpdate = true;
					}
				}
				else // 前回の情報がDBにない場合、前回分のクロール時点では、対象ドキュメントはサムネイル処理が失敗していた。OR今回が初クロール。
				{
					isUpdate = true;
				}
			}

			return isUpdate;
		}

		/// <summary>
		/// Thumbnail情報の挿入等を行う
		/// </summary>
		/// <param name="size">サイズ</param>
		/// <param name="data">サムネイルデータ</param>
		/// <param name="created">作成時間</param>
		private void ReplaceThumbnail(char size, byte[] data, long created)
		{
			// 置き換え処理の個別処理
			this.m_repThumb.Parameters.Size = size;
			// The shared m_repThumb parameters are overwritten on each call, so the sizes are
			// executed one after another, never batched.
			this.m_repThumb.Parameters.Data = data;
			this.m_repThumb.Parameters.Created = created;

			// 置き換え
			this.InternalExecuteParam(this.m_repThumb);
		}

		/// <summary>
		/// ルート一時フォルダ情報を校正する
		/// </summary>
		/// <param name="con">対象のデータベース</param>
		/// <returns>result</returns>
		private int findRootTemp(DbConnection con)
		{
			// Stays -1 when Find.Root() fails; otherwise it holds the folder insert's result.
			int ret = -1;

			using (var trans = con.BeginTransaction(IsolationLevel.ReadCommitted))
			using (this.InternalConnectedCmd(con, this.m_insFolder))
			{
				if (this.Find.Root())
				{
					this.m_insFolder.Parameters = this.Find.DataSMB;

					ret = this.InternalExecuteParam(this.m_insFolder);
					// Set inside the same transaction before the commit, so difCrawler's next
					// check runs findNextTemp in this same call.
					this.RunState = State.FindStart;

					trans.Commit();
				}
			}

			s_log.LogComment(2u, "{0}, {1} find root result={2}", this.DbName, this.GetType().Name, ret);
			return ret;
		}

		/// <summary>
		/// ルート一時フォルダ情報以外を校正する
		/// </summary>
		/// <param name="con">対象のデータベース</param>
		/// <returns>result</returns>
		private int findNextTemp(DbConnection con)
		{
			int ret = 0;
			// Full batches of 1000 entries wait in list until Find calls Commit or the walk ends.
			// dataList holds the batch still being filled.
			var list = new List<IList<CDtFindDataSMB>>();
			var dataList = new List<CDtFindDataSMB>();
			int listCount = 0;

			var backupDataList = new List<CDtFindDataSMB>();
			int backupCount = 0;

			var excludePathList = new List<string>();

			try
			{
				// At each Commit, a copy of the partial batch is saved as the rollback point and
				// every full batch in list is written. The partial batch itself is not written
				// yet.
				this.Find.Commit = () =>
				{
					if (listCount > 0)
					{
						backupDataList = new List<CDtFindDataSMB>(dataList);
						backupCount = listCount;
					}
					else
					{
						backupDataList = new List<CDtFindDataSMB>();
						backupCount = 0;
					}

					foreach (var l in list)
					{
						ret += this.addTemp(con, l);
					}

					list.Clear();
				};

				// Discards everything gathered since the last Commit: full batches are dropped,
				// and dataList and listCount return to the saved snapshot. The path is remembered
				// so its exclude state can be set after the walk.
				this.Find.DestructionCommitData = (path, crawlState) =>
				{
					listCount = backupCount;
					dataList = new List<CDtFindDataSMB>(backupDataList);
					list.Clear();
					excludePathList.Add(path);
				};

				this.Find.TempFolderPath.Clear();
				while (this.Find.Next())
				{
					// Entries whose Root is null are skipped and do not count toward a batch.
					if (null != this.Find.DataSMB.Root)
					{
						var data = new CDtFindDataSMB(this.Find.DataSMB);
						dataList.Add(data);
						// For example, the 1000th entry moves the batch into list and resets the
						// count, so entry 1001 starts a new batch.
						if (++listCount >= 1000)
						{
							list.Add(dataList);
							listCount = 0;
							dataList = new List<CDtFindDataSMB>();
						}

						// A stop breaks the walk, but the entries gathered so far are still
						// written below.
						if (this.IsStop)
						{
							break;
						}
					}
				}

				// The last, partial batch is queued here so it is written with the rest.
				if (listCount > 0)
				{
					list.Add(dataList);
				}

				foreach (var l in list)
				{
					ret += this.addTemp(con, l);
				}

				// Each discarded path gets its TempFolder exclude state set. A null command from
				// UpdateExcludeState is skipped.
				foreach (string path in excludePathList)
				{
					using (CDtUpdateParentFolderCrawl uC = CDtDAOCmdUtility.UpdateExcludeState(path, true, "TempFolder"))
					{
						if (null != uC)
						{
							using (this.InternalConnectedCmd(con, uC))
							{
								ret = this.InternalExecuteParam(uC);
							}
						}
					}
				}

				// After a stop, RunState stays FindStart, so the next call runs findNextTemp
				// again.
				if (!this.IsStop)
				{
					this.RunState = State.CompareTempStart;
				}

				s_log.LogComment(2u, "{0}, {1} find next result={2}", this.DbName, this.GetType().Name, ret);
				return ret;
			}
			finally
			{
				// The callbacks are cleared even on an exception, so Find keeps no closures over
				// this call's lists and connection.
				this.Find.Commit = null;
				this.Find.DestructionCommitData = null;
			}
		}

		/// <summary>
		/// 一時フォルダ情報の登録
		/// </summary>
		/// <param name="con">対象のデータベース</param>
		/// <param name="list">一時フォルダ情報</param>
		/// <returns>result</returns>
		private int addTemp(DbConnection con, IList<CDtFindDataSMB> list)
		{
			// Writes one batch in a single transaction. Folders add the insert's returned count,
			// while each document adds 1 whatever its insert returns.
			int ret = 0;
			s_log.LogComment(3u, "check findfirst performance");
			using (var trans = con.BeginTransaction(IsolationLevel.ReadCommitted))
			using (this.InternalConnectedCmd(con, this.m_insFolder))
			using (this.InternalConnectedCmd(con, this.m_insDoc))
			{
				foreach (CDtFindDataSMB data in list)
				{
					if (data.IsFolder)
					{
						this.m_insFolder.Parameters = data;
						ret += this.InternalExecuteParam(this.m_insFolder);
					}
					else
					{
						// The document insert is told whether extended info must still be fetched
						// for this entry.
						bool needGetExtended = CDtCrawler.NeedGetExtended(data);
						this.m_insDoc.Parameters = data;
						this.m_insDoc.HasExtended = needGetExtended;
						this.InternalExecuteParam(this.m_insDoc);
						ret++;
					}
				}

				trans.Commit();
			}

			return ret;
		}

		/// <summary>
		/// 差分比較処理
		/// </summary>
		/// <param name="con">対象のデータベース</param>
		/// <returns>result</returns>
		private int compare(DbConnection con)
		{
			// Runs delete, update, then insert against the live tables in one transaction and
			// returns the sum of their counts.
			int ret = 0;

			using (var trans = con.BeginTransaction(IsolationLevel.ReadCommitted))
			using (this.InternalConnectedCmd(con, this.m_del))
			using (this.InternalConnectedCmd(con, this.m_upd))
			using (this.InternalConnectedCmd(con, this.m_new))
			{
				using (var stpwSub = CDtStopWatch.StopWatch(this.DbName + ", Crawler Dif Compare Delete"))
				{
					ret += base.InternalExecuteParam(this.m_del);
				}

				using (var stpwSub = CDtStopWatch.StopWatch(this.DbName + ", Crawler Dif Compare Update"))
				{
					ret += base.InternalExecuteParam(this.m_upd);
				}

				using (var stpwSub = CDtStopWatch.StopWatch(this.DbName + ", Crawler Dif Compare Insert"))
				{
					ret += base.InternalExecuteParam(this.m_new);
				}

				// Complete is set before the commit. difCrawler then clears the temp tables in the
				// same call.
				this.RunState = State.Complete;
				trans.Commit();
			}

			s_log.LogComment(2u, "{0}, {1} compare result={2}", this.DbName, this.GetType().Name, ret);
			return ret;
		}

		/// <summary>
		/// 一時テーブルのデータ削除
		/// </summary>
		/// <param name="con">対象のデータベース</param>
		private void deleteTemp(DbConnection con)
		{
			// Runs outside any transaction opened in this class.
			using (this.InternalConnectedCmd(con, this.m_tdel))
			{
				this.InternalExecuteParam(this.m_tdel);
			}
		}

		/// <summary>
		/// リソースを破棄
		/// </summary>
		/// <param name="disposing">true：リソースを破棄する</param>
		protected override void Dispose(bool disposing)
		{
			// Each command is disposed once and set to null, so a repeated Dispose skips it.
			if (disposing)
			{
				if (null != this.m_insFolder)
				{
					this.m_insFolder.Dispose();
				}

				this.m_insFolder = null;
				if (null != this.m_insDoc)
				{
					this.m_insDoc.Dispose();
				}

				this.m_insDoc = null;
				if (null != this.m_del)
				{
					this.m_del.Dispose();
				}

				this.m_del = null;
				if (null != this.m_upd)
				{
					this.m_upd.Dispose();
				}

				this.m_upd = null;
				if (null != this.m_new)
				{
					this.m_new.Dispose();
				}

				this.m_new = null;
				if (null != this.m_tdel)
				{
					this.m_tdel.Dispose();
				}

				this.m_tdel = null;
				if (null != this.m_selDocId)
				{
					this.m_selDocId.Dispose();
				}

				this.m_selDocId = null;
				if (null != this.m_selThumb)
				{
					this.m_selThumb.Dispose();
				}

				this.m_selThumb = null;
				if (null != this.m_repThumb)
				{
					this.m_repThumb.Dispose();
				}

				this.m_repThumb = null;
				if (null != this.m_delAno)
				{
					this.m_delAno.Dispose();
				}

				this.m_delAno = null;
				if (null != this.m_insAno)
				{
					this.m_insAno.Dispose();
				}

				this.m_insAno = null;
				if (null != this.m_upDoc)
				{
					this.m_upDoc.Dispose();
				}

				this.m_upDoc = null;
			}

			// The base class is disposed last, after all commands here.
			base.Dispose(disposing);
		}
	}
}
