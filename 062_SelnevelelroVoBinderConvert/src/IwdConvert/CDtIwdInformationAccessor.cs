/*
 * Reads values out of one CDtIwdInformation instance at several levels: the annotation dictionary,
 * book information, document attributes, per-chapter lists, and per-page lists inside a chapter.
 * The raw attribute getters walk the nested lists with a null check at each step. They pass the
 * final InformationList to CDtIwdCommonUtility.GetAttributeValue and return null when a step is
 * missing. The typed getters call one raw getter and turn its object into a byte, int, string,
 * bool or annotation, falling back to zero, empty, false or a caller-supplied substitute when the
 * raw result is null.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
    /// <summary>
    /// CDtIwdInformation操作クラス
    /// </summary>
    class CDtIwdInformationAccessor
    {
		#region 定数
		private const string LOG_CLASSNAME = "CDtIwdInformationAccessor.";
		#endregion

		#region 変数
		/// <summary>
		/// 変換対象インスタンス
		/// </summary>
		private CDtIwdInformation m_iwdInformation;
		/// <summary>
		/// Created on the first read of HeaderFooterInformationAccessor from the Book and this
		/// accessor, then reused for every later read.
		/// </summary>
		private CDtIwdHeaderFooterAccessor _headerFooterAccessor;
		#endregion

		#region プロパティ
		public CDtIwdHeaderFooterAccessor HeaderFooterInformationAccessor
		{
			get
			{
				// Creation is deferred to the first get, so m_iwdInformation.Book is read only at
				// that moment, and all later gets return the same instance.
				if ( _headerFooterAccessor == null ){
					_headerFooterAccessor = new CDtIwdHeaderFooterAccessor( m_iwdInformation.Book, this );
				}
				return _headerFooterAccessor;
			}
		}
		#endregion

		#region コンストラクタ
		/// <summary>
		/// 操作対象のCDtIwdInformationを指定して生成
		/// </summary>
		public CDtIwdInformationAccessor(CDtIwdInformation i_iwdInformation)
		{
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				// The log records the literal type name instead of the argument's contents.
				CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", "CDtIwdInformation");
				// Only the reference is stored, so every getter reads the state of that object at
				// call time, and changes made to it after construction are visible.
				m_iwdInformation = i_iwdInformation;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, null);
			}
		}
		#endregion

		#region CDtIwdInformation外部informationからの取得メソッド(アノテーション)
		/// <summary>
		/// アノテーションの取得を行います
		/// </summary>
		/// <param name="i_iwdAnnotationId">アノテーションIwdId</param>
		public object GetAnnotationObject(int i_iwdAnnotationId)
		{
			object result = null;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_iwdAnnotationId);
				// Returns null when the dictionary is absent, when the ID is not a key, or when
				// the stored value itself is null; callers cannot tell these cases apart.
				Dictionary<int, object> annotations = m_iwdInformation.AnnotationInformationList;
				if (annotations != null)
				{
					// Checking ContainsKey before the indexer avoids the KeyNotFoundException that
					// the Dictionary indexer throws for a missing key.
					if (annotations.ContainsKey(i_iwdAnnotationId) == true)
					{
						result = annotations[i_iwdAnnotationId];
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
			return result;
		}
		#endregion

        #region CDtIwdInformation::Bookによる情報取得(CBook)
        /// <summary>
        /// CBook情報を取得します
        /// </summary>
        /// <param name="i_iwdAttributeId">CBook情報ID</param>
        public object GetBookInformation(CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId)
        {
            object result = null;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_iwdAttributeId);
				// Each level is checked in turn; a null at any level leaves result null without a
				// log note, whereas a null coming back from GetAttributeValue is logged.
				if (m_iwdInformation != null)
				{
					if (m_iwdInformation.Book != null)
					{
						if (m_iwdInformation.Book.InformationList != null)
						{
							result = CDtIwdCommonUtility.GetAttributeValue(i_iwdAttributeId,
								m_iwdInformation.Book.InformationList);
							if (result == null)
							{
								CDtDefines.LOGGER.LogComment(1, "IWD内に含まれていないCBook情報[{0}]の取得をしています", i_iwdAttributeId);
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
            return result;
        }
        #endregion

        #region CDtIwdInformation::BookAttributeによる情報取得(ドキュメント属性)
        /// <summary>
        /// ドキュメント属性の取得を行います
        /// </summary>
        /// <param name="i_iwdAttributeId">ドキュメント属性ID</param>
        public object GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId)
        {
            object result = null;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
            {
				CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_iwdAttributeId);
				// Same null-guarded walk as GetBookInformation, but through BookAttribute; the
				// chapter-attribute and page getters below also start from BookAttribute.
				if (m_iwdInformation != null)
				{
					if (m_iwdInformation.BookAttribute != null)
					{
						if (m_iwdInformation.BookAttribute.InformationList != null)
						{
							result = CDtIwdCommonUtility.GetAttributeValue(i_iwdAttributeId,
								m_iwdInformation.BookAttribute.InformationList);
							if (result == null)
							{
								CDtDefines.LOGGER.LogComment(1, "IWD内に含まれていないドキュメント属性の取得をしています{0}", i_iwdAttributeId);
							}
						}
					}
				}
            }
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
            return result;
        }
        #endregion
        #region CDtIwdInformation::BookAttributeによる情報取得(ドキュメント属性）:独自変換メソッド
        /// <summary>
        /// ドキュメント属性から、指定した属性IDの現在の値取得します  byte
        /// </summary>
		public Byte GetBookAttributeByteValue(
			CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId,
			byte i_substitutionValue)
		{
			// The substitute is returned whenever the raw getter yields null, whatever the reason.
			Byte result = i_substitutionValue;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtIwdInformationAccessor.GetBookAttributeByteValue",
					"Argument1 = {0} : Argument2 = {1}", i_iwdAttributeId, i_substitutionValue);
				object value = GetBookAttributeInformation(i_iwdAttributeId);
				if (value != null)
				{
					// Convert.ToByte accepts numeric types and numeric strings parsed with the
					// invariant culture. A stored int 3 gives 3 and a string "7" gives 7, while
					// 300 or -1 throw OverflowException and a non-numeric string throws
					// FormatException. The exception propagates after the finally block logs the
					// substitute as the return.
					result = System.Convert.ToByte(value, System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtIwdInformationAccessor.GetBookAttributeByteValue", "Return = {0}", result);
			}
			return result;
		}
		#endregion

        #region CDtIwdInformation::ChapterInformationListによる情報取得(章)
        /// <summary>
        /// 章情報の取得を行います
        /// </summary>
        /// <param name="i_iwdAttributeId">章情報ID</param>
        /// <param name="i_chapterNumber">章番号</param>
        public object GetChapterInformation(CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId, int i_chapterNumber)
        {
            object result = null;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName,
					"Argument1 = {0} : Argument2 = {1}", i_iwdAttributeId, i_chapterNumber);
				if (m_iwdInformation != null)
				{
					if (m_iwdInformation.BookAttribute != null)
					{
						// The list searched is ChapterInformationList, which is distinct from the
						// ChapterAttributeInformationList used by the chapter-attribute and page
						// getters.
						if (m_iwdInformation.BookAttribute.ChapterInformationList != null)
						{
							foreach (CDtIwdChapterInformation chapter in m_iwdInformation.BookAttribute.ChapterInformationList)
							{
								// A chapter whose number matches but whose InformationList is null
								// is passed over and the search goes on. The first matching
								// chapter with a list ends the loop even when the attribute is not
								// in it. For example, with two chapters numbered 2, the first
								// without a list and the second with one, the second is used.
								if (chapter.ChapterNumber == i_chapterNumber)
								{
									if (chapter.InformationList != null)
									{
										result = CDtIwdCommonUtility.GetAttributeValue(i_iwdAttributeId, chapter.InformationList);
										if (result == null)
										{
											CDtDefines.LOGGER.LogComment(1, "IWD内に含まれていないChapter情報の取得をしています{0}", i_iwdAttributeId);
										}
										break;
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
            return result;
        }
        #endregion

        #region CDtIwdInformation::ChapterAttributeInformationListによる情報取得(章属性)
        /// <summary>
        /// 章属性の取得を行います
        /// </summary>
        /// <param name="i_iwdAttributeId">章属性ID</param>
        /// <param name="i_chapterNumber">章番号</param>
        public object GetChapterAttributeInformation(CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId, int i_chapterNumber)
        {
            object result = null;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName,
					"Argument1 = {0} : Argument2 = {1}", i_iwdAttributeId, i_chapterNumber);
				if (m_iwdInformation != null)
				{
					if (m_iwdInformation.BookAttribute != null)
					{
						if (m_iwdInformation.BookAttribute.ChapterAttributeInformationList != null)
						{
							foreach (CDtIwdChapterAttributeInformation chapter in m_iwdInformation.BookAttribute.ChapterAttributeInformationList)
							{
								// Same matching rule as GetChapterInformation: the first chapter
								// with this number and a non-null InformationList decides the
								// result.
								if (chapter.ChapterNumber == i_chapterNumber)
								{
									if (chapter.InformationList != null)
									{
										result = CDtIwdCommonUtility.GetAttributeValue(i_iwdAttributeId, chapter.InformationList);
										if (result == null)
										{
											CDtDefines.LOGGER.LogComment(1, "IWD内に含まれていない章属性の取得をしています{0}", i_iwdAttributeId);
										}
										break;
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
            return result;
        }
		#endregion
        #region CDtIwdInformation::ChapterAttributeInformationListによる情報取得(章属性):独自変換メソッド
        /// <summary>
        /// 章の属性リストから、指定した属性IDの現在の値取得します byte
        /// </summary>
		public Byte GetChapterAttributeByteValue(
			CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId,
			int i_chapterNumber,
			byte i_substitutionValue)
		{
			Byte result = i_substitutionValue;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtIwdInformationAccessor.GetChapterAttributeByteValue",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_iwdAttributeId, i_chapterNumber, i_substitutionValue);
				// Goes through GetChapterAttributeInformation, so an unknown chapter number also
				// yields the substitute.
				object value = GetChapterAttributeInformation(i_iwdAttributeId, i_chapterNumber);
				if (value != null)
				{
					// Same conversion rules as the document-attribute byte getter: numeric strings
					// are parsed invariantly, and values outside 0 to 255 throw after the
					// substitute is logged.
					result = System.Convert.ToByte(value, System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtIwdInformationAccessor.GetChapterAttributeByteValue", "Return = {0}", result);
			}
			return result;
		}
		#endregion

        #region CDtIwdInformation::Bookによる情報取得(CBook):独自変換メソッド
        /// <summary>
        /// CBook情報：章総数を取得  int
        /// </summary>
        public int GetChapterCount()
        {
            int result = 0;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, null);
				object value = GetBookInformation(CDtIwdInformation.DtIwdAttributeId.BookChapterCnt);
				if (value != null)
				{
					// This is an unboxing cast, so the stored value must be a boxed int exactly; a
					// boxed byte, short or long throws InvalidCastException. An absent value gives
					// 0.
					result = (int)value;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
            return result;
        }
        #endregion

        #region CDtIwdInformation::ChapterInformationListによる情報取得(章):独自変換メソッド
        /// <summary>
        /// 章情報：章名を取得  string
        /// </summary>
		public string GetChapterName(int i_chapterNumber)
		{
			string result = string.Empty;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_chapterNumber);
				object value = GetChapterInformation(CDtIwdInformation.DtIwdAttributeId.ChapterName, i_chapterNumber);
				if (value != null)
				{
					// A non-string value, such as a boxed number, becomes an empty string, so this
					// method never returns null.
					result = value as string;
					if (result == null)
					{
						result = string.Empty;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
			return result;
		}

        /// <summary>
        /// 章情報:論理ページ総数を取得 int
        /// </summary>
        public int GetLogPageCount(int i_chapterNumber)
        {
            int result = 0;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_chapterNumber);
				object value = GetChapterInformation(CDtIwdInformation.DtIwdAttributeId.ChapterLogpageCnt, i_chapterNumber);
				if (value != null)
				{
					// Unboxing cast like GetChapterCount: the stored value must be a boxed int,
					// and an absent chapter or value gives 0.
					result = (int)value;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
            return result;
        }
		#endregion

		#region CDtIwdInformation::LogPageInformationListによる情報取得(論理ページ)
		/// <summary>
		/// 論理ページ情報の取得を行います
		/// </summary>
		/// <param name="i_iwdAttributeId">論理ページ情報ID</param>
		/// <param name="i_chapterNumber">章番号</param>
		/// <param name="i_pageNumber">ページ番号</param>
		public object GetLogPageInformation(CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId, int i_chapterNumber, int i_pageNumber)
		{
			object result = null;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName,
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_iwdAttributeId, i_chapterNumber, i_pageNumber);
				if (m_iwdInformation != null)
				{
					if (m_iwdInformation.BookAttribute != null)
					{
						// Page information is looked up under ChapterAttributeInformationList, not
						// ChapterInformationList.
						if (m_iwdInformation.BookAttribute.ChapterAttributeInformationList != null)
						{
							foreach (CDtIwdChapterAttributeInformation chapter in m_iwdInformation.BookAttribute.ChapterAttributeInformationList)
							{
								if (chapter.ChapterNumber == i_chapterNumber)
								{
									if (chapter.LogPageInformationList != null)
									{
										foreach (CDtIwdPageAttributeInformation page in chapter.LogPageInformationList)
										{
											// The page loop stops at the first page with a
											// matching number and a non-null InformationList; a
											// matching page without a list is skipped.
											if (page.PageNumber == i_pageNumber)
											{
												if (page.InformationList != null)
												{
													result = CDtIwdCommonUtility.GetAttributeValue(i_iwdAttributeId, page.InformationList);
													if (result == null)
													{
														CDtDefines.LOGGER.LogComment(1, "IWD内に含まれていないLogPage情報の取得をしています{0}", i_iwdAttributeId);
													}
													break;
												}
											}
										}
										// Once a matching chapter has a non-null page list, the
										// outer loop stops after the page search whether or not a
										// page matched, so a later chapter with the same number is
										// never searched. With chapters 1 (pages 1, 2) and 1 (page
										// 3), asking for chapter 1 page 3 returns null.
										break;
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
			return result;
		}
        #endregion
        #region CDtIwdInformation::LogPageAttributeInformationListによる情報取得(論理ページ属性)
        /// <summary>
        /// 論理ページ属性の取得を行います
        /// </summary>
        /// <param name="i_iwdAttributeId">論理ページ属性ID</param>
        /// <param name="i_chapterNumber">章番号</param>
        /// <param name="i_pageNumber">ページ番号</param>
        public object GetLogPageAttributeInformation(
            CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId, int i_chapterNumber, int i_pageNumber)
        {
            object result = null;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName,
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_iwdAttributeId, i_chapterNumber, i_pageNumber);
				if (m_iwdInformation != null)
				{
					if (m_iwdInformation.BookAttribute != null)
					{
						if (m_iwdInformation.BookAttribute.ChapterAttributeInformationList != null)
						{
							foreach (CDtIwdChapterAttributeInformation chapter in m_iwdInformation.BookAttribute.ChapterAttributeInformationList)
							{
								if (chapter.ChapterNumber == i_chapterNumber)
								{
									// Identical walk to GetLogPageInformation, except that pages
									// come from LogPageAttributeInformationList, with the same
									// first-match and stop-after-chapter rules.
									if (chapter.LogPageAttributeInformationList != null)
									{
										foreach (CDtIwdPageAttributeInformation page in chapter.LogPageAttributeInformationList)
										{
											if (page.PageNumber == i_pageNumber)
											{
												if (page.InformationList != null)
												{
													result = CDtIwdCommonUtility.GetAttributeValue(i_iwdAttributeId, page.InformationList);
													if (result == null)
													{
														CDtDefines.LOGGER.LogComment(1, "IWD内に含まれていない論理ページ属性の取得をしています{0}", i_iwdAttributeId);
													}
													break;
												}
											}
										}
										break;
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
            return result;
        }
		#endregion
        #region CDtIwdInformation::LogPageAttributeInformationListによる情報取得(論理ページ属性):独自変換メソッド
        /// <summary>
        /// 指定した章の論理ページ属性リストの指定データ：byte
        /// </summary>
		public Byte GetLogPageAttributeByteValue(
			CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId,
			int i_chapterNumber,
			int i_pageNumber,
			byte i_substitutionValue)
		{
			byte result = i_substitutionValue;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtIwdInformationAccessor.GetLogPageAttributeByteValue",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					i_iwdAttributeId, i_chapterNumber, i_pageNumber, i_substitutionValue);
				// The substitute covers an unknown chapter, an unknown page and an absent
				// attribute alike.
				object value = GetLogPageAttributeInformation(i_iwdAttributeId, i_chapterNumber, i_pageNumber);
				if (value != null)
				{
					result = System.Convert.ToByte(value, System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtIwdInformationAccessor.GetLogPageAttributeByteValue", "Return = {0}", result);
			}
			return result;
		}
        /// <summary>
        /// 指定した章の論理ページ属性リストの指定データ：int
        /// </summary>
		public int GetLogPageAttributeIntValue(
			CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId,
			int i_chapterNumber,
			int i_pageNumber,
			int i_substitutionValue)
		{
			int result = i_substitutionValue;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtIwdInformationAccessor.GetLogPageAttributeIntValue",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					i_iwdAttributeId, i_chapterNumber, i_pageNumber, i_substitutionValue);
				object value = GetLogPageAttributeInformation(i_iwdAttributeId, i_chapterNumber, i_pageNumber);
				if (value != null)
				{
					// Convert.ToInt32 rounds fractional numbers to the nearest even integer on
					// ties, so 2.5 gives 2 and 3.5 gives 4. A string "12" gives 12, and
					// out-of-range or non-numeric input throws.
					result = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtIwdInformationAccessor.GetLogPageAttributeIntValue", "Return = {0}", result);
			}
			return result;
		}
		#endregion

        #region CDtIwdInformation情報取得メソッド(物理タブ用紙の透かし)
        /// <summary>
        /// 物理タブ用紙の透かしアノテーションを取得
        /// </summary>
        public IList<object> GetPaperWatermarkObjectList()
        {
            List<object> result = null;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, null);
				object value = GetBookInformation(CDtIwdInformation.DtIwdAttributeId.BookPhysWmarkIds);
				// The stored value must implement IList<int>, which a List<int> or an int[] does;
				// any other type leaves result null.
				IList<int> ids = value as IList<int>;
				if (ids != null)
				{
					// Null is returned both when no ID list exists and when it is empty, whereas a
					// non-empty list whose IDs all miss yields an empty list.
					if (ids.Count > 0)
					{
						result = new List<object>();
						// IDs are resolved in list order; missing annotations are dropped and
						// duplicate IDs give duplicate entries. For example, IDs [4, 7, 4] with 7
						// unknown give [annotation 4, annotation 4].
						foreach (int id in ids)
						{
							object annotation = GetAnnotationObject(id);
							if (annotation != null)
							{
								result.Add(annotation);
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
            return result;
        }
        #endregion

 		#region CDtIwdInformation::BookAttributeによる情報取得(ドキュメント属性)
        /// <summary>
        /// 合紙を先頭章に差し込まない設定かを取得します
        /// </summary>
		public bool IsInterLeaveNoInsertFirstChapter()
		{
			bool result = false;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, null);
				object value = GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.IlvNoinsFirst);
				if (value != null)
				{
					// Unboxing requires a boxed byte, so a flag stored as an int throws
					// InvalidCastException. Only 1 means true: 0 and 2 both give false.
					Byte flag = (Byte)value;
					if (flag == 1)
					{
						result = true;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
			return result;
		}
        /// <summary>
        /// タブ紙を先頭章に差し込まない設定かを取得します
        /// </summary>
		public bool IsTabPaperNoInsertFirstChapter()
		{
			bool result = false;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, null);
				object value = GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.TabpNoinsFirst);
				if (value != null)
				{
					// Same rule as the interleave flag: the value must be a boxed byte, and only 1
					// yields true.
					Byte flag = (Byte)value;
					if (flag == 1)
					{
						result = true;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
			return result;
		}
		#endregion

		#region CDtIwdInformation::BookAttributeによる情報取得(ドキュメント属性:タブ紙の文字列印字)
        /// <summary>
        /// タブ紙に章名を印字する設定かを取得します
        /// </summary>
        public bool IsTabPaperTabStringDrawing()
        {
            bool result = false;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, null);
				object value = GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.TabpPrnChname);
				if (value != null)
				{
					// Same boxed-byte rule: only 1 turns chapter-name printing on, and an absent
					// attribute means off.
					Byte flag = (Byte)value;
					if (flag == 1)
					{
						result = true;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
            return result;
        }
        /// <summary>
        /// タブ紙のタブ文字列アノテーションを取得します
        /// </summary>
        public CDtPMTabString GetTabPaperTabStringObject()
        {
            CDtPMTabString result = null;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, null);
				object value = GetBookInformation(CDtIwdInformation.DtIwdAttributeId.BookTabpTabStrId);
				if (value != null)
				{
					// The annotation ID must be stored as a boxed int, or the unboxing cast
					// throws.
					int annotationId = (int)value;
					object annotation = GetAnnotationObject(annotationId);
					if (annotation != null)
					{
						// An annotation of any other type becomes null through as, just like a
						// missing one.
						result = annotation as CDtPMTabString;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
            return result;
        }
		#endregion
    }
}
