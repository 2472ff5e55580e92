/*
 * Converts between three ways of addressing prepress output: a (prepress index, layouted-page
 * index) pair, one flat index over all layouted pages in list order, and a chapter/page tree
 * position in the edited document. A position cache backs the flat-index lookups. The cache is
 * extended every time PositionCacheList is read, and Setup and Cutoff trim it so the next read
 * refills it from the cut point. Tree-to-layout lookups walk the prepress list directly. The
 * reverse path classifies each page by printed-paper type and asks EditDocument for positions.
 * Static helpers count sheets of paper, and a booklet helper finds the facing page within a set.
 * After Dispose, every instance method except Dispose throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Prepress
{
	/// <summary>
	/// Prepress解析
	/// 
	/// ・出力されたPrepressの中の参照などに使用する。
	///   ・サムネ、印刷プレビューの表示
	/// ・PrepressIndex、LayoutedPageIndex、TreeIndexの相互変換が可能
	/// ・リスト側が変更されたら利用側で再構築するか、リストが変更されない範囲内での利用となる
	/// </summary>
	public class CDtPrepressAnalyzer : IDisposable
	{
		private const string CLASS_NAME = "CDtPrepressAnalyzer";

		//解析対象
		private IList<CDtPrepress> m_prepressList;

		/// <summary>
		/// 解析対象の文書
		/// </summary>
		public CDtDocumentStructureEditor EditDocument { get; private set; }

		#region キャッシュ
		//LayoutedPage一覧のIndexキャッシュ
		//ソート用
		private List<CDtPrepressPosition> _positionCacheList = null;
		#endregion

		//CDtPrepressAnalyzer::Disposed設定
		private bool m_disposed = false;

		
		#region コンストラクタ群
		public CDtPrepressAnalyzer()
		{
			// EditDocument stays null until Setup runs, so paths that read it (Normal pages in
			// getTreeRange, SearchBookletPairLayoutedPage) need Setup first.
			this.m_prepressList = new List<CDtPrepress>();
			this.EditDocument = null;
		}

		/// <summary>
		/// データの解析
		/// </summary>
		/// <param name="i_prepressList"></param>
		/// <param name="i_editDocument"></param>
		public CDtPrepressAnalyzer(IList<CDtPrepress> i_prepressList, CDtDocumentStructureEditor i_editDocument)
		{
			// Setup runs here, so the cache starts empty and is built on the first lookup.
			this.Setup(i_prepressList, i_editDocument);
		}
		#endregion

		#region メソッド
		/// <summary>
		/// Prepress情報の再構築
		/// 
		/// 指定したprepressListに対しての情報を取得する
		/// </summary>
		/// <param name="i_prepressList"></param>
		/// <param name="i_editDocument"></param>
		public void Setup(IList<CDtPrepress> i_prepressList, CDtDocumentStructureEditor i_editDocument)
		{
			this.CheckExceptionDisposed();

			//プロパティ(リスト)の一部を使用しているので先に代入する
			this.m_prepressList = i_prepressList;
			this.EditDocument = i_editDocument;

			// The int literal selects the index overload, and cutting at 0 drops the whole cache,
			// forcing a full rebuild from the new list on the next read.
			this.Cutoff(0);
		}

		/// <summary>
		/// 指定したレイアウト位置より後に配置されている情報を削除する
		/// </summary>
		/// <param name="i_cutPosition"></param>
		public void Cutoff(CDtPrepressPosition i_cutPosition)
		{
			this.CheckExceptionDisposed();

			// Only an entry equal to the position, by CDtPrepressPosition.Equals, triggers a cut;
			// if none matches, the cache is left unchanged.
			this.cutoffCache(i_cutPosition);
		}

		/// <summary>
		/// 指定したレイアウト位置より後に配置されている情報を削除する
		/// </summary>
		/// <param name="i_cutLayoutedPageIndex"></param>
		public void Cutoff(int i_cutLayoutedPageIndex)
		{
			this.CheckExceptionDisposed();

			// An index at or beyond the cache count removes nothing; a negative index reaches
			// List.RemoveRange, which throws ArgumentOutOfRangeException.
			this.cutoffCache(i_cutLayoutedPageIndex);
		}

		/// <summary>
		/// 印刷対象となっている紙枚数を取得する
		/// 両面ページは 2 向き枚数、片面ページは片面枚数としてカウントされる
		/// </summary>
		/// <returns></returns>
		public static int GetPrintTargetPaperCount(IList<CDtPrepress> i_prepressList)
		{
			if (i_prepressList == null)
			{
				ArgumentNullException exception = new ArgumentNullException("i_prepressList");
				throw exception;
			}

			int paperCount = 0;

			// An empty list returns 0; only the first prepress's PrintStyle decides whether the
			// booklet case is rejected.
			if (i_prepressList.Count > 0)
			{
				if (i_prepressList[0].PrintStyle == DtPrintStyle.Booklet)
				{
					throw new InvalidOperationException("製本は利用できません.");
				}
				else
				{
					int duplexCount = 0;
					int simplexCount = 0;
					foreach (CDtPrepress prepress in i_prepressList)
					{
						foreach (CDtLayoutedPage page in prepress.LayoutedPageList)
						{
							// Only pages flagged IsPrintTarget are counted, each under the
							// PrintStyle of its own prepress.
							if (page.IsPrintTarget)
							{
								if (prepress.PrintStyle == DtPrintStyle.BothSides)
								{
									duplexCount = checked(duplexCount + 1);
								}
								else
								{
									simplexCount = checked(simplexCount + 1);
								}
							}
						}
					}
					
					// Each duplex page counts as one sheet and simplex pages share sheets two at a
					// time, rounded up, e.g. 3 duplex and 5 simplex give 3 + (5 + 1) / 2 = 6.
					paperCount = checked((duplexCount + ((simplexCount + 1)/ 2)));
				}
			}

			return paperCount;
		}

		/// <summary>
		/// 紙枚数を取得する
		/// 両面ページは 2 向き枚数、片面ページは片面枚数としてカウントされる
		/// </summary>
		/// <returns></returns>
		public static int GetPaperCount( IList<CDtPrepress> i_prepressList)
		{
			if (i_prepressList == null)
			{
				ArgumentNullException exception = new ArgumentNullException("i_prepressList");
				throw exception;
			}

			int paperCount = 0;

			if (i_prepressList.Count > 0)
			{
				if (i_prepressList[0].PrintStyle == DtPrintStyle.Booklet)
				{
					//ページ数が入っているので4で割る（FrontoverにブランクページがあればBackCoverにもブランクページが入る為）
					int job_LayoutedPages = 0;
					foreach(CDtPrepress prepressBook in i_prepressList)
					{
						int lay_prepressBook = prepressBook.LayoutedPageList.Count;
						job_LayoutedPages = checked(job_LayoutedPages + lay_prepressBook);
					}
					// Booklet sheets hold four layouted pages, rounded up, e.g. 10 pages give (10
					// + 3) / 4 = 3; every layouted page counts, not only print targets.
					paperCount = checked((job_LayoutedPages + 3)/ 4);                //繰上げの形
				}
				else
				{
					//製本（以外）
					int duplexCount = 0;
					int simplexCount = 0;
					foreach (CDtPrepress prepress in i_prepressList)
					{
						int layCount = prepress.LayoutedPageList.Count;
						if (prepress.PrintStyle == DtPrintStyle.BothSides)
						{
							duplexCount = checked(duplexCount + layCount);
						}
						else
						{
							simplexCount = checked(simplexCount + layCount);
						}
					}
					// Same formula as GetPrintTargetPaperCount, but it counts every layouted page
					// whether or not it is a print target.
					paperCount = checked((duplexCount + ((simplexCount + 1)/ 2)));
				}
			}

			return paperCount;
		}

		/// <summary>
		/// LayoutedPageの総数を取得する。
		/// </summary>
		/// <returns></returns>
		public int GetLayoutedPageCount()
		{
			this.CheckExceptionDisposed();

			// Reading PositionCacheList refreshes the cache first, so the count reflects the list
			// as it stands after that refresh.
			return this.PositionCacheList.Count;
		}

		/// <summary>
		/// 指定したレイアウト位置のレイアウト情報を取得する
		/// </summary>
		/// <param name="i_position">レイアウト位置</param>
		/// <returns>レイアウト情報</returns>
		public CDtLayoutedPage GetLayoutedPage(CDtPrepressPosition i_position)
		{
			this.CheckExceptionDisposed();

			CDtLayoutedPage page = null;

			if (i_position == null)
			{
				ArgumentNullException argEx = new ArgumentNullException("i_position");
				throw argEx;
			}

			// Either index equal to INVALID_INDEX yields null; other out-of-range indices are not
			// checked here and go straight to the list indexers.
			if (i_position.PrepressIndex != CDtPrepressPosition.INVALID_INDEX &&
				i_position.LayoutedPageIndex != CDtPrepressPosition.INVALID_INDEX)
			{
				CDtPrepress prepress = m_prepressList[i_position.PrepressIndex];
				page = prepress.LayoutedPageList[i_position.LayoutedPageIndex];
			}

			return page;
		}

		/// <summary>
		/// これを利用すればLayoutedPageを単純なList（上から順に１つのリストとして表現する）で参照できる
		/// </summary>
		/// <param name="i_layoutedPageIndex">上から順に付与される LayoutedPageのインデックス</param>
		/// <returns>指定したレイアウト位置のレイアウト情報</returns>
		public CDtLayoutedPage GetLayoutedPage(int i_layoutedPageIndex)
		{
			this.CheckExceptionDisposed();

			CDtLayoutedPage page = null;
			// A flat index at or past the cached count returns null instead of throwing.
			if (i_layoutedPageIndex < this.PositionCacheList.Count)
			{
				page = this.GetLayoutedPage(this.PositionCacheList[i_layoutedPageIndex]);
			}

			return page;
		}

		/// <summary>
		/// これを利用すればLayoutedPageを単純なList（上から順に１つのリストとして表現する）で参照できる
		/// </summary>
		/// <param name="i_position">レイアウト位置</param>
		/// <returns>レイアウトインデックス(CDtPrepressPosition.INVALID_INDEX=-1)</returns>
		public int GetLayoutedPageIndex(CDtPrepressPosition i_position)
		{
			this.CheckExceptionDisposed();

			int index = CDtPrepressPosition.INVALID_INDEX;
			IList<CDtPrepressPosition> cache = this.PositionCacheList;
			// Linear scan that stops at the first matching entry; INVALID_INDEX is returned when
			// no cached position matches.
			for (int cnt = 0; index < 0 && cnt < cache.Count; ++cnt)
			{
				if (cache[cnt].Equals(i_position))
				{
					index = cnt;
				}
			}
			return index;
		}

		/// <summary>
		/// これを利用すればLayoutedPageを単純なList（上から順に１つのリストとして表現する）で参照できる
		/// </summary>
		/// <param name="i_layoutedPageIndex">上から順に付与される LayoutedPageのインデックス</param>
		/// <returns>指定したレイアウト位置のレイアウト情報</returns>
		public CDtPrepressPosition GetLayoutedPagePosition(int i_layoutedPageIndex)
		{
			this.CheckExceptionDisposed();

			// The indices are copied into a new object, so a caller changing the result does not
			// alter the cache; an out-of-range index returns a default-constructed position.
			CDtPrepressPosition position = new CDtPrepressPosition();
			IList<CDtPrepressPosition> cache = this.PositionCacheList;
			if (i_layoutedPageIndex < cache.Count)
			{
				position.PrepressIndex = cache[i_layoutedPageIndex].PrepressIndex;
				position.LayoutedPageIndex = cache[i_layoutedPageIndex].LayoutedPageIndex;
			}

			return position;
		}

		/// <summary>
		/// 指定したツリー位置のレイアウト情報を取得する
		/// </summary>
		/// <param name="i_treePosition">ツリー位置</param>
		/// <returns>レイアウト情報</returns>
		public CDtPrepressPosition GetLayoutedPagePosition(CDtTreePosition i_treePosition)
		{
			CheckExceptionDisposed();

			//起動時は(-1,-1)で渡ってくる。
			CDtPrepressPosition position;

			if (i_treePosition == null)
			{
				ArgumentNullException argEx = new ArgumentNullException("i_treePosition");
				throw argEx;
			}

			position = new CDtPrepressPosition();
			// An invalid tree position maps to (0, 0) only when the first prepress is a
			// FrontCover; otherwise the default position is returned.
			if (i_treePosition.IsInvalid)
			{
				if (this.m_prepressList.Count > 0 && this.m_prepressList[0].PrintedPaperType == DtPrintedPaperType.FrontCover)
				{
					position.PrepressIndex = 0;
					position.LayoutedPageIndex = 0;
				}
			}
			else
			{
				bool bFind;
				CDtPrepressPosition iterator;
				// An invalid PageIndex selects a chapter-level search; otherwise the search is for
				// a page.
				if (i_treePosition.PageIndex == CDtCompositionPlace.INVALID_INDEX)
				{
					//章・帳票単位(最後の章の場合は後付けの表紙と後ろ付けのビジネスを帳票と判断)
					//DtTreePosition(2, -1) この時は2章を返す。
					bFind = false;
					iterator = new CDtPrepressPosition();
					iterator.PrepressIndex = 0;
					// The loops scan pages in flat order and stop at the first match. The match is
					// copied into position before the for-increments run, so the iterator moving
					// past the match does not affect the result.
					for (; !bFind && iterator.PrepressIndex < this.m_prepressList.Count; iterator.PrepressIndex++)
					{
						CDtPrepress prepress = this.m_prepressList[iterator.PrepressIndex];

						iterator.LayoutedPageIndex = 0;
						for (; !bFind && iterator.LayoutedPageIndex < prepress.LayoutedPageList.Count; iterator.LayoutedPageIndex++)
						{
							CDtLayoutedPage layout = prepress.LayoutedPageList[iterator.LayoutedPageIndex];
							//CSDindicator対応(仕様検討)↓
							//レイアウトを持つページは通常ページとして扱う
							DtPrintedPaperType prepressType = prepress.PrintedPaperType;
							// A non-Normal prepress page that carries layouts is handled as Normal
							// in the second switch.
							switch (prepressType)
							{
								case DtPrintedPaperType.Normal:
									break;
								default:
									if (layout.LayoutList.Count > 0)
									{
										prepressType = DtPrintedPaperType.Normal;
									}
									break;
							}
							//CSDindicator対応(仕様検討)↑
							switch (prepressType)
							{
								// Tab and inserted sheets match only on an equal ChapterIndex, and
								// the first such sheet in flat order wins.
								case DtPrintedPaperType.TabPaper:
									//ChapterIndexと章数が一致します。フラットな形にして最初の値を取ります
									if (layout.ChapterIndex == i_treePosition.ChapterIndex)
									{
										position.PrepressIndex = iterator.PrepressIndex;
										position.LayoutedPageIndex = iterator.LayoutedPageIndex;
										bFind = true;
									}
									break;
								case DtPrintedPaperType.InsertedSheet:
									//ChapterIndexと章数が一致します。フラットな形にして最初の値を取ります
									if (layout.ChapterIndex == i_treePosition.ChapterIndex)
									{
										position.PrepressIndex = iterator.PrepressIndex;
										position.LayoutedPageIndex = iterator.LayoutedPageIndex;
										bFind = true;
									}
									break;
								default:
									// Normal pages without layouts are skipped. The first page
									// whose first layout's chapter is at or after the request
									// wins, e.g. a request for chapter 2 over pages in chapters 1,
									// 1, 3 returns the chapter-3 page.
									if (layout.LayoutList.Count > 0)
									{
										if (layout.LayoutList[0].TreePosition.ChapterIndex >= i_treePosition.ChapterIndex)
										{
											position.PrepressIndex = iterator.PrepressIndex;
											position.LayoutedPageIndex = iterator.LayoutedPageIndex;
											bFind = true;
										}
									}
									break;
							}
						}
					}
				}
				else
				{
					//ページ単位
					//DtTreePosition(2, 5) この時は2章の5ページを返す
					bFind = false;
					iterator = new CDtPrepressPosition();
					iterator.PrepressIndex = 0;
					for (; !bFind && iterator.PrepressIndex < this.m_prepressList.Count; iterator.PrepressIndex++)
					{
						CDtPrepress prepress = this.m_prepressList[iterator.PrepressIndex];

						iterator.LayoutedPageIndex = 0;
						for (; !bFind && iterator.LayoutedPageIndex < prepress.LayoutedPageList.Count; iterator.LayoutedPageIndex++)
						{
							CDtLayoutedPage layout = prepress.LayoutedPageList[iterator.LayoutedPageIndex];
							// A page matches when the request lies between its first and last
							// layout's tree positions inclusive, as ordered by CompareTo; pages
							// without layouts are skipped.
							if (layout.LayoutList.Count > 0)
							{
								CDtTreePosition wkTreePosition = layout.LayoutList[0].TreePosition;

								if (i_treePosition.CompareTo(wkTreePosition) >= 0)
								{
									wkTreePosition = layout.LayoutList[(layout.LayoutList.Count - 1)].TreePosition;
									int ret = i_treePosition.CompareTo(wkTreePosition);
									if (ret <= 0)
									{
										position.PrepressIndex = iterator.PrepressIndex;
										position.LayoutedPageIndex = iterator.LayoutedPageIndex;
										bFind = true;
									}
								}
								else
								{
									// A request that sorts before this page's first layout ends
									// the search unmatched, so a tree position falling between
									// laid-out pages returns the default position.
									bFind = true;
								}
							}
						}
					}
				}
			}
			return position;
		}

		/// <summary>
		/// レイアウト位置に対応したツリー位置を返す。
		/// 
		/// </summary>
		/// <param name="i_position">Prepress内での位置情報</param>
		/// <returns>
		/// 前付けの表紙をPrepress位置直接指定した場合には、(-1, -1)を返す
		/// CDtTreePosition[0] = PrepressIndex(==0)
		/// CDtTreePosition[1] = ChapterIndex(0からスタート)
		/// CDtTreePosition[2] = PageIndex(0からスタート)
		/// 
		/// 前付け表紙の場合    PrepressIndex≠0かつLayplayoutedPage(PrepressLayoutedPage)パターン
		/// 	(Prepress.PrintedPaperType=FrontCover)に該当する場合は全てのページが(-1, -1)
		/// 	これはChapterIndexが"-1"、PageIndexが"-1"の場合、リアプレ側で
		/// 	前付け表紙と解釈して挿入する。
		/// 	挿入位置は、１つ目のChapterの手前に挿入
		/// 
		/// 仕上がり冊子の場合    PrepressIndex＝0かつLayplayoutedPage(PrepressLayoutedPage)パターン
		/// 	前付け表紙、裏表紙のレイアウト作成。実際はPrintedPaperTypeではなM_PageType.Coverで
		/// 	取得しているが、複数目次の時には一律全て同じPDFを出力していた為で
		/// 	単一目次の場合はPrintedPaperType.FrontCoverで作成可能。
		/// 
		/// 章単位製本 , 章単位重ね    PrepressIndex＝0かつLayplayoutedPage(PrepressLayoutedPage)パターン
		/// ツリー位置→レイアウト情報
		///		例１：（Front側で製本しない場合）
		///			  前レイの場合、開始が表紙なので 第１章＋表紙＋１ページ目がTreeIndex(0,0)で作成されます。
		///			  主タブ正の場合、章単位とか、窗間は(0,-1)で作成されます、帳票単位は１章のみです。
		///		例２:
		///			  後レイの場合、
		///			  ツリー位置（ＣｈａｐｔｅｒＩｎｄｅｘ===－１）と作成されます。
		/// 
		/// 主たる内容のPrepressの場合  ブランク(DtTreePosition.Create() : List:0)
		/// 	メンテ対応(M_Prepressが必要な情報の為その状態のまま保持します）
		/// 	リアプレ側でこれを表示に使用する場合 PageType.Contentのみを表示する為
		/// 	ブランクページが抜けて章とページ数が違う問題が出る！
		/// 	採用 ツリー位置をDtTreePosition.CreateNotFoundLayoutと同じにする
		/// </summary>
		public CDtTreePosition GetFirstTreePosition(CDtPrepressPosition i_position)
		{
			this.CheckExceptionDisposed();

			// Both this method and GetLastTreePosition rebuild the full range on each call and
			// return one end of it.
			CDtPrepressAnalyzer.CDtTreeRange range = getTreeRange(i_position);
			return range.FirstTreePosition;
		}

		/// <summary>
		/// GetFirstTreePositionの最終ページ用
		/// </summary>
		public CDtTreePosition GetLastTreePosition(CDtPrepressPosition i_position)
		{
			this.CheckExceptionDisposed();

			CDtPrepressAnalyzer.CDtTreeRange range = getTreeRange(i_position);
			return range.LastTreePosition;
		}

		/// <summary>
		/// 指定されたページが見開きで印刷される場合の反対側のページを取得します。
		/// </summary>
		/// <param name="i_layoutedPageIndex">上から順に付与される LayoutedPageのインデックス</param>
		/// <returns>指定されたインデックスのペアのページ、指定ページが片面印刷の場合は null</returns>
		public CDtLayoutedPage SearchBookletPairLayoutedPage(int i_layoutedPageIndex)
		{
			this.CheckExceptionDisposed();

			CDtLayoutedPage layoutedPage = null;
			// The flat index is converted to a 1-based page number for the set arithmetic.
			int re_layoutedPageIndex = checked(i_layoutedPageIndex + 1);

			IList<int> bookletLayoutedPagesPerSetList = this.getBookletLayoutedPagesPerSetList();
			int totalPerSetLayoutedPages = 0;
			foreach (int layoutedPagesPerSet in bookletLayoutedPagesPerSetList)
			{
				int prevTotalPerSetLayoutedPages = totalPerSetLayoutedPages;
				totalPerSetLayoutedPages = checked(totalPerSetLayoutedPages + layoutedPagesPerSet);

				// The page lies in the first set whose running total reaches its number. Its pair
				// is the mirror within that set: first number + last number - number. For example,
				// with sets of 8, flat index 9 is number 10 in numbers 9 to 16, so the pair is
				// number 15, which is flat index 14.
				if (re_layoutedPageIndex <= totalPerSetLayoutedPages)
				{
					int startLayoutedPageNumber = checked(layoutedPagesPerSet + 1);
					int diffLayoutedPageNumber = checked(re_layoutedPageIndex - prevTotalPerSetLayoutedPages);
					int pairLayoutedPageNumber = checked(startLayoutedPageNumber - diffLayoutedPageNumber + prevTotalPerSetLayoutedPages);
					// A flat index past every set leaves the loop without a match, and null is
					// returned.
					layoutedPage = this.GetLayoutedPage(checked(pairLayoutedPageNumber - 1));

					break;
				}
			}

			return layoutedPage;
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// キャッシュのイテレーター
		/// </summary>
		private IList<CDtPrepressPosition> PositionCacheList
		{
			get
			{
				// Every read runs the refresh check, so repeated reads cost a comparison even when
				// nothing changed.
				this.updateCache();
				return this._positionCacheList;
			}
		}
		#endregion

		#region ローカルメソッド
		/// <summary>
		/// キャッシュの作成
		/// </summary>
		private void updateCache()
		{
            //■メモリ容量最適化対応
            if (this._positionCacheList == null)
            {
                // The list is created on first use; when the prepress list is null or empty, the
                // cache is cleared instead of filled.
                this._positionCacheList = new List<CDtPrepressPosition>();
            }

            //Prepressはあるけど空（ブランクのみ）の場合はこの処理に入らない為、
            //メモリ解放処理が入らないがそれは、それで良い
            if (this.m_prepressList != null && this.m_prepressList.Count > 0)
			{
				bool builds = false;

				// An empty cache always rebuilds; otherwise growth is detected only by comparing
				// the last cached entry with the last page of the last prepress.
				if (!builds && (this._positionCacheList == null || this._positionCacheList.Count == 0))
				{
					builds = true;
				}
				if (!builds)
				{
					//キャッシュと同じ件数が登録されていない場合はIndexキャッシュを作成する
					CDtPrepressPosition maxViewIndex = null;
					int makePrepIndex = this.m_prepressList.Count - 1;
					int makeLayoutIndex = this.m_prepressList[makePrepIndex].LayoutedPageList.Count - 1;

					maxViewIndex = new CDtPrepressPosition(makePrepIndex, makeLayoutIndex);
					CDtPrepressPosition viewLastPos = this._positionCacheList[(this._positionCacheList.Count - 1)];
					// Only a shorter cache triggers a build, so a replaced or shrunk prepress list
					// needs Setup or Cutoff to drop stale entries.
					if (viewLastPos.CompareTo(maxViewIndex) < 0)
					{
						builds = true;
					}
				}
				
				if (builds)
				{
					CDtPrepressPosition iterator = new CDtPrepressPosition(0, 0);
					// Filling resumes one past the last cached entry, so a valid prefix kept by
					// Cutoff is reused. If that entry was a prepress's last page, the inner loop
					// is skipped and filling continues with the next prepress.
					if (this._positionCacheList.Count > 0)
					{
						iterator.PrepressIndex = this._positionCacheList[(this._positionCacheList.Count - 1)].PrepressIndex;
						iterator.LayoutedPageIndex = this._positionCacheList[_positionCacheList.Count - 1].LayoutedPageIndex + 1;
					}
					
					for (; iterator.PrepressIndex < this.m_prepressList.Count; iterator.PrepressIndex++)
					{
						for (; iterator.LayoutedPageIndex < this.m_prepressList[iterator.PrepressIndex].LayoutedPageList.Count; iterator.LayoutedPageIndex++)
						{
							this._positionCacheList.Add(new CDtPrepressPosition(iterator.PrepressIndex, iterator.LayoutedPageIndex));
						}

						// Resets the page index so that every later prepress is filled from its
						// first page.
						iterator.LayoutedPageIndex = 0;
					}
				}
			}
            else
            {
                //_positionCacheListを初期状態にしておく
                this._positionCacheList.Clear();
            }
        }

		/// <summary>
		/// 指定したレイアウト位置以降のキャッシングデータを削除する
		/// </summary>
		/// <param name="i_cutPosition">レイアウト位置</param>
		private void cutoffCache(CDtPrepressPosition i_cutPosition)
		{
			if (this._positionCacheList != null)
			{
				// Scans from the end, so the last equal entry decides the cut point.
				for (int cnt = this._positionCacheList.Count - 1; cnt >= 0; cnt--)
				{
					if (this._positionCacheList[cnt].Equals(i_cutPosition))
					{
						cutoffCache(cnt);
						break;
					}
				}
			}
		}

		/// <summary>
		/// 指定したインデックス以降のキャッシングデータを削除する
		/// </summary>
		/// <param name="i_cutLayoutedPageIndex">レイアウト位置</param>
		private void cutoffCache(int i_cutLayoutedPageIndex)
		{
			if (this._positionCacheList != null && i_cutLayoutedPageIndex < this._positionCacheList.Count)
			{
				this._positionCacheList.RemoveRange(i_cutLayoutedPageIndex, this._positionCacheList.Count - i_cutLayoutedPageIndex);
			}
		}

		/// <summary>
		/// i_positionまで（含む）のi_paperTypeのレイアウト(CDtLayoutedPage)の数
		/// </summary>
		/// <param name="i_paperType"></param>
		/// <param name="i_lastPosition"></param>
		/// <returns></returns>
		private int getPaperTypeCount(DtPrintedPaperType i_paperType, CDtPrepressPosition i_lastPosition)
		{
			int count = 0;
			// The count includes every prepress up to i_lastPosition and, in the last one, pages
			// up to i_lastPosition inclusive.
			for (int prepIndex = 0; prepIndex <= i_lastPosition.PrepressIndex; ++prepIndex)
			{
				CDtPrepress prepress = this.m_prepressList[prepIndex];
				if (prepress.PrintedPaperType == i_paperType)
				{
					bool isBooklet = prepress.PrintStyle.Equals(DtPrintStyle.BothSides);
					int lastLayoutIndex;
					if (prepIndex == i_lastPosition.PrepressIndex)
					{
						lastLayoutIndex = i_lastPosition.LayoutedPageIndex;
					}
					else
					{
						lastLayoutIndex = checked(prepress.LayoutedPageList.Count - 1);
					}
					for (int layoutIndex = 0; layoutIndex <= lastLayoutIndex; ++layoutIndex)
					{
						CDtLayoutedPage layout = prepress.LayoutedPageList[layoutIndex];
						// In BothSides prepresses every page counts; in others, only pages with
						// IsOddPosition count.
						bool needToBeCounted = isBooklet || layout.IsOddPosition;
						if (needToBeCounted)
						{
							count = checked(count + 1);
						}
					}
				}
			}
			return count;
		}

		/// <summary>
		/// 指定したレイアウト位置のレイアウト情報に対し、該当する最初と最後のツリー位置を取得します
		/// </summary>
		/// <param name="i_position"></param>
		/// <returns></returns>
		private CDtPrepressAnalyzer.CDtTreeRange getTreeRange(CDtPrepressPosition i_position)
		{
			CDtPrepressAnalyzer.CDtTreeRange range = new CDtPrepressAnalyzer.CDtTreeRange();

			DtPrintedPaperType viewPrepressType = m_prepressList[i_position.PrepressIndex].PrintedPaperType;
			switch (viewPrepressType)
			{
				case DtPrintedPaperType.Normal:
					break;
				default:
					// A non-Normal page whose IsLayoutablePage is true is treated as a Normal page
					// for the range.
					if (this.GetLayoutedPage(i_position).IsLayoutablePage)
					{
						viewPrepressType = DtPrintedPaperType.Normal;
					}
					break;
			}

			switch (viewPrepressType)
			{
				case DtPrintedPaperType.FrontCover:
				case DtPrintedPaperType.BackCover:
					// Covers map to (-1, -1) at both ends of the range.
					range.FirstTreePosition.ChapterIndex = -1;
					range.FirstTreePosition.PageIndex = -1;
					range.LastTreePosition.ChapterIndex = range.FirstTreePosition.ChapterIndex;
					range.LastTreePosition.PageIndex = range.FirstTreePosition.PageIndex;

					break;
				case DtPrintedPaperType.TabPaper:
				case DtPrintedPaperType.InsertedSheet:
					int typeCount = getPaperTypeCount(viewPrepressType, i_position);
					// The Nth counted tab or inserted sheet becomes chapter N - 1 with PageIndex
					// -1, e.g. the third counted tab sheet gives ChapterIndex 2.
					range.FirstTreePosition.ChapterIndex = checked(typeCount - 1);
					range.FirstTreePosition.PageIndex = -1;
					range.LastTreePosition.ChapterIndex = range.FirstTreePosition.ChapterIndex;
					range.LastTreePosition.PageIndex = range.FirstTreePosition.PageIndex;
					break;
				case DtPrintedPaperType.Normal:
					if (GetLayoutedPage(i_position).LayoutList.Count > 0)
					{
						CDtLayoutedPage viewLayoutedPage = this.GetLayoutedPage(i_position);
						// Layout page numbers are turned into tree positions by EditDocument; when
						// there is only one layout, First and Last share the same object.
						range.FirstTreePosition = new CDtTreePosition(this.EditDocument.GetPositionFromPageIndex(viewLayoutedPage.LayoutList[0].PageNumber));
						if (viewLayoutedPage.LayoutList.Count == 1)
						{
							range.LastTreePosition = range.FirstTreePosition;
						}
						else
						{
							int lastLayoutIndex = checked(viewLayoutedPage.LayoutList.Count - 1);
							range.LastTreePosition = new CDtTreePosition(this.EditDocument.GetPositionFromPageIndex(viewLayoutedPage.LayoutList[lastLayoutIndex].PageNumber));
						}
					}
					else
					{
						//一度章・帳票単位以外の目次操作をメンテした後に章・帳票単位で出力したPDFだとPositionが無い為
						//章・帳票単位には存在しないがレイアウトされていた目次位置を利用して
						//章・帳票単位でProperを開いた時にも目次の位置がレイアウトされていたらイメージが変わらない、位置が変わらない様にする為
						int chapterIndex = this.GetLayoutedPage(i_position).ChapterIndex;
						CDtTreePosition treePosition = new CDtTreePosition(chapterIndex, CDtCompositionPlace.INVALID_INDEX);
						if (treePosition != null)
						{
							range.FirstTreePosition.ChapterIndex = treePosition.ChapterIndex;
							range.FirstTreePosition.PageIndex = -1;
							range.LastTreePosition.ChapterIndex = range.FirstTreePosition.ChapterIndex;
							range.LastTreePosition.PageIndex = range.FirstTreePosition.PageIndex;
						}
					}
					break;
			}
			// Paper types not handled in the switch return the two default CDtTreePosition values
			// created by CDtTreeRange.
			return range;
		}

		/// <summary>
		/// 製本の場合の、見開きのレイアウト位置のセットの枚数のリストを取得します。
		/// </summary>
		/// <returns></returns>
		private IList<int> getBookletLayoutedPagesPerSetList()
		{
			IList<int> pagesPerSetList = new List<int>();

			int setNumber = 0;
			int pagesPerSet = 0;

			//(27640:v3.7.0.2:要求:レビュー指摘対応SC 3.3.6:Prepressの取得時の見開②の制御の改善)
			int totalPages = this.GetLayoutedPageCount();//オーバーヘッド対応

			if ((DtBookletPrintMethod)this.EditDocument.GetDocumentValue(DtAttribute.BookletPrintMethod) == DtBookletPrintMethod.DivideIntoSets)
			{
				// With DivideIntoSets, each set holds BookletSheetsPerSet sheets of four pages;
				// otherwise all pages form one set.
				setNumber = System.Convert.ToInt32(this.EditDocument.GetDocumentValue(DtAttribute.BookletSheetsPerSet), CultureInfo.InvariantCulture);
				pagesPerSet = checked(setNumber * 4);
			}
			else
			{
				pagesPerSet = totalPages;
			}

			// Full sets come first, then any remainder as a shorter final set, e.g. 2 sheets per
			// set over 20 pages gives [8, 8, 4].
			int tmpSetNum = totalPages / pagesPerSet;
			if (tmpSetNum > 0)
			{
				for (int setCounter = 0; setCounter < tmpSetNum; setCounter = checked(setCounter + 1))
				{
					pagesPerSetList.Add(pagesPerSet);
				}
			}

			int remindPages = totalPages % pagesPerSet;
			if (remindPages > 0)
			{
				pagesPerSetList.Add(remindPages);
			}

			return pagesPerSetList;
		}
		#endregion ローカルメソッド

		#region それ以外
		#region CDtPrepressAnalyzer::CheckExceptionDisposed
		/// <summary>CDtPrepressAnalyzerが開放されている状態で呼び出された場合、ObjectDisposedExceptionをスローする。
		/// <para>用途：主にPropertyと共通処理で利用</para>
		/// </summary>
		protected void CheckExceptionDisposed()
		{
			// Used by instance methods before any state is read, so a disposed analyzer fails fast
			// instead of reading released references.
			if (this.m_disposed)
			{
				ObjectDisposedException exception = new ObjectDisposedException("CDtPrepressAnalyzer.CheckExceptionDisposed");
				throw exception;
			}
		}
		#endregion

		#region IDisposableメンバ + 明示的なオーバーライドメンバ
		/// <summary>
		/// CDtPrepressAnalyzerが使用しているアンマネージ リソースを解放し、オプションでマネージ リソースも解放します。
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// CDtPrepressAnalyzerが使用しているアンマネージ リソースを解放し、オプションでマネージ リソースも解放します。
		/// </summary>
		/// <param name="i_disposing">マネージ リソースとアンマネージ リソースの両方を解放する場合は true。アンマネージ リソースだけを解放する場合は false。</param>
		protected virtual void Dispose(bool i_disposing)
		{
			try
			{
				if (!this.m_disposed)
				{
					// Dispose(false) releases nothing here; only the disposed flag is set.
					if (i_disposing)
					{
						if (this.m_prepressList != null)
						{
							this.m_prepressList = null;
						}

						if (this.EditDocument != null)
						{
							this.EditDocument = null;
						}

						if (this._positionCacheList != null)
						{
							this._positionCacheList.Clear();
							this._positionCacheList = null;
						}
					}
				}
			}
			finally
			{
				// Setting the flag in finally marks the object disposed even if cleanup throws;
				// later Dispose calls skip cleanup.
				m_disposed = true;
			}
		}
		#endregion
		#endregion それ以外


		/// <summary>
		/// 内部用の構造体
		/// </summary>
		private class CDtTreeRange
		{
			/// <summary>
			/// Both ends start as new default positions, so getTreeRange can set their members
			/// directly without null checks.
			/// </summary>
			public CDtTreeRange()
			{
				this.FirstTreePosition = new CDtTreePosition();
				this.LastTreePosition = new CDtTreePosition();
			}

			/// <summary>
			/// レイアウト位置に対応したツリー位置の最初要素
			/// </summary>
			public CDtTreePosition FirstTreePosition { get; set; }
			/// <summary>
			/// レイアウト位置に対応したツリー位置の最後要素
			/// </summary>
			public CDtTreePosition LastTreePosition { get; set; }
		}
	}
}
