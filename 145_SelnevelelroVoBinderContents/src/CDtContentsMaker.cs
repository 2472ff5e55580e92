/*
 * Works out a table-of-contents layout and then draws it into a PDF document, using the
 * CDtContentsLayoutMaker kept in m_layoutMaker. Layout checks its arguments and creates the layout
 * maker if Initialize has not. It then runs PreLayout with the page size, settings, title and
 * chapter names and returns the page count the maker reports. Draw builds one page-number string
 * for each chapter that is not Hidden, passes them to the same layout maker and sends the
 * resulting draw contents to CDtContentDrawer.DrawContents. Draw never creates m_layoutMaker, so
 * Initialize or Layout must run first on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.Binder.Text;

namespace Selnevel.elroVo.Binder.Contents
{
	/// <summary>
	/// 目次画像生成
	/// </summary>
	public class CDtContentsMaker
	{
		#region member variables
		/// <summary>
		/// レイアウト取得クラス
		/// </summary>
		private CDtContentsLayoutMaker m_layoutMaker = null;
		#endregion member variables

		#region constructors and destructor
		/// <summary>constructor</summary>
		public CDtContentsMaker()
		{
			// Only logs. m_layoutMaker stays null until Initialize or Layout runs.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}
		#endregion constructors and destructor

		#region Class methods
		#region Public methods
		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
				// Creates a new layout maker on every call, so calling Initialize again drops
				// whatever an earlier Layout call left in the old maker.
				m_layoutMaker = new CDtContentsLayoutMaker();
			}	
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// 目次レイアウトを事前に算出します。
		/// </summary>
		/// <param name="i_contentsPageSize">目次ページのサイズ</param>
		/// <param name="i_contentsSettings">目次設定</param>
		/// <param name="i_title">目次タイトル</param>
		/// <param name="i_chapterNameList">章名のリスト。リストの並びの順に目次へ描画されます。</param>
		/// <returns>目次ページ数</returns>
		public int Layout(Size i_contentsPageSize, CDtContentsSettings i_contentsSettings, string i_title,
						  ReadOnlyCollection<string> i_chapterNameList)
		{
			// Starts at 0. This is the value the finally block logs as the return when an
			// exception is thrown before the count is read.
			int contentsPageCount = default(int);
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
												   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
												   i_contentsPageSize,
												   i_contentsSettings,
												   i_title,
												   i_chapterNameList);
				if (i_contentsSettings == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_contentsSettings");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				if (i_title == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_title");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				if (i_chapterNameList == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_chapterNameList");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// Creating the maker here on demand lets Layout work even when Initialize was
				// never called.
				if (m_layoutMaker == null)
				{
					m_layoutMaker = new CDtContentsLayoutMaker();
				}

				m_layoutMaker.PreLayout(i_contentsPageSize, i_contentsSettings, i_title, i_chapterNameList);
				// The count is read from the maker straight after PreLayout, so it reflects the
				// arguments of this call.
				contentsPageCount = m_layoutMaker.GetContentsPageCount();
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
												 "Return = {0}",
												 contentsPageCount);
			}
			return contentsPageCount;
		}
		/// <summary>
		/// 目次PDF生成
		/// </summary>
		/// <param name="i_document">目次のひな形が指定されたPDFドキュメント</param>
		/// <param name="i_contentsPageIndexList">目次ページのインデックス。0始まり。</param>
		/// <param name="i_editDocument">目次に描画する要素が指定されたドキュメント構成情報。</param>
		/// <param name="i_prepressList">プレプレス状態を取得するためのプレプレス制御クラスのリスト</param>
		/// <param name="i_pageNumbering">ページ番号カウントの可視設定状態</param>
		/// <returns>true：PDF生成成功、false：PDF生成失敗</returns>
		public bool Draw(CDtPDFModelAccessor i_document, IList<int> i_contentsPageIndexList, CDtDocumentStructureEditor i_editDocument, ReadOnlyCollection<CDtPrepress> i_prepressList, DtContentsPageNumbering i_pageNumbering)
		{
			// Starts at false. This is the value the finally block logs when an exception stops
			// the method before DrawContents returns.
			bool isDrawSuccessful = default(bool);
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
												   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
												   i_document,
												   i_contentsPageIndexList,
												   i_editDocument,
												   i_prepressList,
												   i_pageNumbering);
				if (i_document == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_document");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				if (i_contentsPageIndexList == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_contentsPageIndexList");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				if (i_editDocument == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_editDocument");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				if (i_prepressList == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_prepressList");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// Copies the read-only prepress collection into a List because the helper takes a
				// List. The helper returns one string for each visible chapter, in chapter order.
				var pageNumberList = getPageNumberStringList(new List<CDtPrepress>(i_prepressList), i_editDocument, i_pageNumbering);
				// Gives the page numbers to the layout maker that Layout prepared. This throws if
				// neither Initialize nor Layout has run, because m_layoutMaker would still be
				// null.
				m_layoutMaker.Layout(pageNumberList.AsReadOnly());

				ReadOnlyCollection<CDtDrawContents> drawContents = m_layoutMaker.GetDrawContents();
				// The success flag comes only from DrawContents. Exceptions thrown anywhere above
				// are logged and rethrown, not turned into false.
				isDrawSuccessful = CDtContentDrawer.DrawContents(i_document, i_contentsPageIndexList, drawContents);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
												 "Return = {0}",
												 isDrawSuccessful);
			}
			return isDrawSuccessful;
		}
		#endregion Public methods

		#region standard methods
		/// <summary>
		/// この型のインスタンスを表す、表示可能な文字列を取得する
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			return
				string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}" +
											 "m_layoutMaker: {1}",
											 base.ToString(),
											 this.m_layoutMaker);
		}
		#endregion standard methods
		#endregion Class methods

		#region Private methods
		/// <summary>
		/// Builds one page number string for each chapter whose ContentsVisibility is not
		/// Hidden, in chapter order. A chapter gets a blank entry in these cases: it has no
		/// pages, its first page has no valid laid-out position, numbering is off, no header/footer
		/// setting is found on that side, or none of the known macros appears in it.
		/// </summary>
		private List<string> getPageNumberStringList(List<CDtPrepress> i_prepressList, CDtDocumentStructureEditor i_editDocument, DtContentsPageNumbering i_pageNumbering)
		{
			// Created before the try block so the finally block can log it, even when it is empty
			// or only partly filled after an exception.
			var result = new List<string>();

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
														"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
														i_prepressList,
														i_editDocument,
														i_pageNumbering);
				if (i_prepressList == null)
				{
					throw new ArgumentNullException("i_prepressList");
				}
				if (i_editDocument == null)
				{
					throw new ArgumentNullException("i_editDocument");
				}

				// Chooses which side of the page is searched for the numbering macro. Print
				// numbering reads the header and file numbering reads the footer.
				CDtHeaderFooterArea.DtArea headerFooterPosition;
				// DocumentPageNumber and any value outside the enum map to None. None skips every
				// header/footer lookup, so every entry stays blank.
				switch (i_pageNumbering)
				{
					case DtContentsPageNumbering.PrintPageNumber:
						headerFooterPosition = CDtHeaderFooterArea.DtArea.Header;
						break;
					case DtContentsPageNumbering.FilePageNumber:
						headerFooterPosition = CDtHeaderFooterArea.DtArea.Footer;
						break;
					case DtContentsPageNumbering.DocumentPageNumber:
					default:
						headerFooterPosition = CDtHeaderFooterArea.DtArea.None;
						break;
				}

				// Both helpers are built from the same prepress list and document structure, and
				// both are disposed when the chapter loop ends or throws.
				using (var prepressAnalyzer = new CDtPrepressAnalyzer(i_prepressList, i_editDocument))
				using (var headerFooterManager = new CDtHeaderFooterTextManager(i_prepressList, i_editDocument))
				{
					headerFooterManager.IsCreatedStructure = true;
					int chapterCount = i_editDocument.GetChapterCount();
					// The checked increment makes an overflow throw instead of wrapping. The bound
					// is an int count, so the loop stops before that can happen.
					for (var chapterIndex = 0; chapterIndex < chapterCount; chapterIndex = checked(chapterIndex + 1))
					{
						var chapter = i_editDocument.GetChapter(chapterIndex) as CDtChapter;
						if (DtContentsVisibility.Hidden == chapter.ContentsVisibility)
						{
							//　目次要素としての表示の可視が不可の章はドローする対象として登録しない
							continue;
						}

						string number = string.Empty;
						// A chapter with no pages has no first page to look up, so its entry stays
						// blank.
						if (0 != chapter.Pages.Count)
						{
							// The tree position pairs the chapter index with 0 and asks the
							// analyzer where that page ended up in the laid-out output. An invalid
							// result leaves the entry blank.
							CDtPrepressPosition prepressPosition = prepressAnalyzer.GetLayoutedPagePosition(new CDtTreePosition(chapterIndex, 0));
							if (!prepressPosition.IsInvalid)
							{
								if (headerFooterPosition != CDtHeaderFooterArea.DtArea.None)
								{
									// A null result means that page has no header or footer
									// setting on the chosen side.
									var headerFooterArea = headerFooterManager.GetLayoutedPageHeaderFooterSetting(prepressPosition, headerFooterPosition);
									if (headerFooterArea != null)
									{
										DtHeaderFooterMacroFormat drawingMacroFormat;
										// Only settings that contain a known page number macro
										// yield text. The returned format is the one to draw, so
										// the hyphenated and total-pages macros are drawn as PageNo.
										bool isDrawingMacro = CDtHeaderFooterMacroHelper.TryGetDrawingMacro(headerFooterArea, out drawingMacroFormat);
										if (isDrawingMacro)
										{
											// The text is produced with the drawing format, not
											// the matched one. For example, a footer holding the
											// hyphenated page macro yields the plain page number
											// text.
											number = headerFooterManager.GetLayoutedPageNumberText(prepressPosition, headerFooterPosition, drawingMacroFormat);
										}
									}
								}
							}
						}

						// ページ番号が空の場合は、１文字分の空白文字を入れる
						if (string.IsNullOrEmpty(number))
						{
							number = " ";
						}

						// Blank entries are added too, so each visible chapter keeps its place.
						// For example, with three chapters where chapter 1 is Hidden and chapter 2
						// has no pages, the result is two entries: chapter 0's number followed by
						// " ".
						result.Add(number);
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
													  "Return = {0}",
													  result);
			}
			return result;
		}
		#endregion Private methods

		#region internal class define
		/// <summary>
		/// Matches a header or footer setting against a fixed list of page number macros and
		/// reports the format to use when drawing the page number text.
		/// </summary>
		internal static class CDtHeaderFooterMacroHelper
		{
			/// <summary>
			/// Returns true and the matched entry's drawing format for the first entry in
			/// s_macroList whose macro text appears in the setting. A null setting, or one with no
			/// match, returns false.
			/// </summary>
			public static bool TryGetDrawingMacro(CDtHeaderFooterArea i_headerFooterArea, out DtHeaderFooterMacroFormat o_headerFooterMacroFormat)
			{
				bool result = false;

				// The out value is PageNo even when the method returns false, so callers must
				// check the return value before using it.
				o_headerFooterMacroFormat = DtHeaderFooterMacroFormat.PageNo;

				try
				{
					CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
													   "Argument1 = {0}",
													   i_headerFooterArea);
					if (i_headerFooterArea != null)
					{
						// Entries are tried in list order and the first match wins. A setting that
						// holds several macros therefore yields the format of the earliest listed
						// one.
						foreach (var macroData in s_macroList)
						{
							if (macroData.Contains(i_headerFooterArea))
							{
								o_headerFooterMacroFormat = macroData.DrawingMacroFormat;
								result = true;
								break;
							}
						}
					}
				}
				finally
				{
					CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
													 "Return = {0} : Result1 = {1}",
													 result,
													 o_headerFooterMacroFormat);
				}

				return result;
			}

			/// <summary>
			/// Static methods have no instance to call GetType on, so the logging name comes from
			/// this field.
			/// </summary>
			private static string CLASS_NAME = "CDtHeaderFooterMacroHelper";

			/// <summary>
			/// Four entries. A null drawing format means the macro is drawn as itself. The
			/// hyphenated and total-pages forms are drawn as PageNo.
			/// </summary>
			private static readonly List<CDtMacroData> s_macroList = new List<CDtMacroData>()
			{
				new CDtMacroData(DtHeaderFooterMacroFormat.PageNo, null),
				new CDtMacroData(DtHeaderFooterMacroFormat.PageNoWithHyphen, DtHeaderFooterMacroFormat.PageNo),
				new CDtMacroData(DtHeaderFooterMacroFormat.PageNoAndTotalPages, DtHeaderFooterMacroFormat.PageNo),
				new CDtMacroData(DtHeaderFooterMacroFormat.ChapterNoAndPageNoInChapter, null)
			};

			/// <summary>
			/// Pairs a macro format found in a header or footer with the format used to draw it,
			/// and keeps the macro's text for substring matching.
			/// </summary>
			internal class CDtMacroData
			{
				public DtHeaderFooterMacroFormat SpecifiedMacroFormat { get; private set; }
				public string SpecifiedMacroString { get; private set; }
				public DtHeaderFooterMacroFormat DrawingMacroFormat { get; private set; }

				public CDtMacroData(DtHeaderFooterMacroFormat i_specifiedMacro, DtHeaderFooterMacroFormat? i_drawingMacro)
				{
					try
					{
						CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
														   "Argument1 = {0} : Argument2 = {1}",
														   i_specifiedMacro,
														   i_drawingMacro);
						SpecifiedMacroFormat = i_specifiedMacro;
						// The macro text is built once here. Contains compares against this cached
						// string.
						SpecifiedMacroString = CDtHeaderFooterUtility.ToText(i_specifiedMacro);
						// Falls back to the specified format when no drawing format is given. For
						// example, (PageNo, null) draws PageNo, and (PageNoWithHyphen, PageNo)
						// also draws PageNo.
						DrawingMacroFormat = i_drawingMacro ?? i_specifiedMacro;
					}
					finally
					{
						CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
					}
				}

				/// <summary>指定されたフォーマットを含んでいるか否か判断します。</summary>
				/// <param name="i_headerFooterArea">指定されたフォーマットを含んでいるか判断するノンブル情報</param>
				/// <returns>true:含んでいる、false:含んでいない</returns>
				public bool Contains(CDtHeaderFooterArea i_headerFooterArea)
				{
					bool isContain = false;

					try
					{
						CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
														   "Argument1 = {0}",
														   i_headerFooterArea);
						if (i_headerFooterArea != null)
						{
							// The left, center and right texts are each searched in that order.
							// The search stops at the first one that contains the macro text.
							foreach (string macroString in new string[] {i_headerFooterArea.Left.Text,
																		 i_headerFooterArea.Center.Text,
																		 i_headerFooterArea.Right.Text})
							{
								// This is an ordinal substring test, so the macro may sit anywhere
								// inside surrounding text in that part of the setting.
								if (macroString.Contains(SpecifiedMacroString))
								{
									isContain = true;
									break;
								}
							}
						}
					}
					finally
					{
						CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
														 "Return = {0}",
														 isContain);
					}

					return isContain;
				}

				/// <summary>
				/// オブジェクトが、指定された Object と等価かどうかを決定します。
				/// </summary>
				/// <param name="obj">比較対象</param>
				/// <returns>
				/// true:現在のオブジェクトが、指定された Object と等しい場合。それ以外の場合は、false。
				/// </returns>
				public override bool Equals(object obj)
				{
					bool result = false;

					var other = obj as CDtMacroData;
					if (other != null)
					{
						result = base.Equals(other)
							   && object.Equals(this.SpecifiedMacroFormat, other.SpecifiedMacroFormat)
							   && string.Equals(this.SpecifiedMacroString, other.SpecifiedMacroString)
							   && object.Equals(this.DrawingMacroFormat, other.DrawingMacroFormat)
							   ;
					}

					return result;
				}
				/// <summary>
				/// Object のハッシュ関数として機能します。
				/// </summary>
				/// <returns>
				/// 現在の Object のハッシュ コード。
				/// </returns>
				public override int GetHashCode()
				{
					return
						   base.GetHashCode()
						 ^ this.SpecifiedMacroFormat.GetHashCode()
						 ^ this.SpecifiedMacroString.GetHashCode()
						 ^ this.DrawingMacroFormat.GetHashCode()
						 ;
				}
				/// <summary>
				/// この型のインスタンスを表す、表示可能な文字列を取得する
				/// </summary>
				/// <returns>文字列</returns>
				public override string ToString()
				{
					return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString())
						   + string.Format(System.Globalization.CultureInfo.CurrentCulture, " SpecifiedMacroFormat: {0}", this.SpecifiedMacroFormat)
						   + string.Format(System.Globalization.CultureInfo.CurrentCulture, " SpecifiedMacroString: {0}", this.SpecifiedMacroString)
						   + string.Format(System.Globalization.CultureInfo.CurrentCulture, " DrawingMacroFormat: {0}", this.DrawingMacroFormat)
						   ;
				}
			}
		}
		#endregion internal class define
	}
}
