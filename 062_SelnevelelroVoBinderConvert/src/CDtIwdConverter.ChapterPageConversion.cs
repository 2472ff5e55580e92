/*
 * Converts book, chapter, page and header/footer attributes read from an old IWD file into the
 * binder's edit document, and collects what cannot be converted. Chapter and page walkers pass
 * each attribute list to a divide method. That method looks up the attribute ID in a convert-type
 * table, then maps it one-to-one through ID and value tables, calls a per-ID delegate from a
 * change table, or records it in m_iwdUnSupportedInformation.
 * scrutinizationUnSupportedInformationList copies that shared record into the caller's result, so
 * it reports only what earlier conversions stored. Every method logs its start and logs its end in
 * a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Convert.IwdConvert;
using Selnevel.elroVo.Binder.Import;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.Editor.Variable.VariableLib;
using Selnevel.elroVo.Common.SWAT;

// An attribute that can be used to ignore these methods on code coverage.
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.Binder.Convert
{
    using CDtAttributeInformation = Selnevel.elroVo.Binder.Convert.IwdConvert.CDtAttributeInformation;
	//機能：IWD旧バージョンのファイル変換機能関連
	public partial class CDtIwdConverter
	{
		#region 変換処理
		/// <summary>
		/// ヘッダ・フッタの情報を変換する
		/// 
		/// </summary>
		/// <param name="i_iwdHeaderFooterControlInformationList">IWDヘッダ・フッタ情報(NullAllowed)</param>
		/// <param name="i_iwdInformationAccessor">IWD情報アクセッサ</param>
		/// <seealso cref="CDtIwdHeaderFooterControlInformation"/>.<seealso cref="CDtIwdInformationAccessor"/>
		/// @note スレッド安全性：スレッドセーフではない
		private void convertIwdHeaderFooterControlInformation(

			IList<CDtIwdHeaderFooterControlInformation> i_iwdHeaderFooterControlInformationList,
			CDtIwdInformationAccessor i_iwdInformationAccessor){

			try {
				// The method name is taken by reflection at run time so the start and end log
				// lines match; the matching end call sits in the finally block, so it is written
				// even when a conversion step throws.
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_iwdHeaderFooterControlInformationList, i_iwdInformationAccessor);

				//ヘッダ・フッタアクセッサ
				CDtIwdHeaderFooterAccessor headerFooterInformationAccessor = i_iwdInformationAccessor.HeaderFooterInformationAccessor;

				//用紙ヘッダ・フッタ所持フラグ
				bool flgPaperHeaderFooter = headerFooterInformationAccessor.IsPaperHeaderFooter();

				//文書本体ヘッダ・フッタ所持フラグ
				bool flgDocumentHeaderFooter = headerFooterInformationAccessor.IsDocumentHeaderFooter();

				// Nothing happens when the list is null or when the accessor reports neither paper
				// nor document-body header/footer; in that case no unsupported header/footer
				// record, not even an empty one, is stored in m_iwdUnSupportedInformation.
				if ((i_iwdHeaderFooterControlInformationList != null) && (flgPaperHeaderFooter || flgDocumentHeaderFooter)) {
					//段組ヘッダ・フッタ情報
					CDtIwdHeaderFooterControlInformation headerFooterDoubleHeader = null;
					// Each slot stays null when the list has no entry of that type, and the null
					// is handed on unchanged to changeConvertHeaderFooterControlInformations.
					CDtIwdHeaderFooterControlInformation headerFooterDoubleFooter = null;

					//用紙ヘッダ・フッタ情報
					CDtIwdHeaderFooterControlInformation headerFooterPaperHeader = null;
					CDtIwdHeaderFooterControlInformation headerFooterPaperFooter = null;


					//ヘッダ・フッタ情報リストからヘッダフッタ情報を種別ごとに取得
					foreach (CDtIwdHeaderFooterControlInformation headerFooterControlInformation in i_iwdHeaderFooterControlInformationList) {
						// Types 1 and 2 fill the column header and footer slots, 3 and 4 the paper
						// header and footer slots. If two entries share a type, the later one in
						// the list overwrites the earlier. For example, a list typed 3, 1, 3
						// leaves the second type-3 entry in the paper header slot.
						int headerFooterDataType = CDtIwdHeaderFooterUtility.GetHeaderFooterDataType(headerFooterControlInformation);
						switch (headerFooterDataType) {
							case 1:
								headerFooterDoubleHeader = headerFooterControlInformation;
								break;
							case 2:
								headerFooterDoubleFooter = headerFooterControlInformation;
								break;
							case 3:
								headerFooterPaperHeader = headerFooterControlInformation;
								break;
							case 4:
								headerFooterPaperFooter = headerFooterControlInformation;
								break;
							default:
								// An unknown type is only logged and the entry is dropped;
								// conversion of the remaining entries continues without an
								// exception.
								CDtDefines.LOGGER.LogComment(1u, "IWD内のヘッダ・フッタ種別{0}が不正です", headerFooterDataType);
								break;
						}
					}

					//ヘッダフッタ非サポート設定
					CDtUnSupportedHeaderFooterSettings unSupportedHeaderFooterInformation = new CDtUnSupportedHeaderFooterSettings();

					//文書本体ヘッダ・フッタ情報
					if (flgDocumentHeaderFooter) {

						// Document-body header/footer goes to the document-page attribute
						// pair. Both conversions share one unsupported-settings object through
						// ref, so whatever either call adds ends up in the same record.
						changeConvertHeaderFooterControlInformations(DtAttribute.HeaderFooterDocumentPage, DtAttribute.HeaderFooterDocumentPageSettings, headerFooterDoubleHeader, headerFooterDoubleFooter, i_iwdInformationAccessor, ref unSupportedHeaderFooterInformation);
					}
					//用紙ヘッダ・フッタ情報
					if (flgPaperHeaderFooter) {

						// Paper header/footer goes to the layouted-page attribute pair.
						changeConvertHeaderFooterControlInformations(DtAttribute.HeaderFooterLayoutedPage, DtAttribute.HeaderFooterLayoutedPageSettings, headerFooterPaperHeader, headerFooterPaperFooter, i_iwdInformationAccessor, ref unSupportedHeaderFooterInformation);

						//用紙ページがチャプタ末尾設定0のとき用紙ページが正しく表示されないため印刷設定に応じてチャプタ末尾設定を変更(V02.20.04で分かった)
						DtChapterEnd chapterEnd = (DtChapterEnd)m_binderFile.EditDocument.GetDocumentValue(DtAttribute.ChapterEnd);
						// Only the Chapter value is rewritten. With BothSides printing it becomes
						// HalfChapter, with any other print style NotInsert; a document whose
						// ChapterEnd is already HalfChapter or NotInsert keeps its value. This
						// runs only on the paper header/footer path, after the paper conversion
						// above.
						if (chapterEnd == DtChapterEnd.Chapter) {
							DtPrintStyle printStyle = (DtPrintStyle)m_binderFile.EditDocument.GetDocumentValue(DtAttribute.PrintStyle);
							if (printStyle == DtPrintStyle.BothSides) {
								m_binderFile.EditDocument.SetDocumentValue(DtAttribute.ChapterEnd, DtChapterEnd.HalfChapter);
							} else {
								m_binderFile.EditDocument.SetDocumentValue(DtAttribute.ChapterEnd, DtChapterEnd.NotInsert);
							}
						}
					}
					//非サポートのヘッダ・フッタ情報を格納する
					m_iwdUnSupportedInformation.SetHaederFooterInformation(unSupportedHeaderFooterInformation);
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// チャプタ印刷設定を初期化する
		/// </summary>
		/// <param name="i_chapterAttributeInformationList">IWDチャプタ属性情報リスト(NullAllowed)</param>
		/// @note スレッド安全性：スレッドセーフではない
		private void initializePrintSettingsDataForChapterPage(

			IList<CDtIwdChapterAttributeInformation> i_chapterAttributeInformationList) {
			
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_chapterAttributeInformationList);
				
				// A null list is treated as no chapters, and the method returns having changed
				// nothing.
				if (i_chapterAttributeInformationList != null) {
					foreach (CDtIwdChapterAttributeInformation chapterAttributeInformation in i_chapterAttributeInformationList) {
						// Chapter print settings are created only where none exist yet. A chapter
						// that already has settings is skipped as a whole, including its pages.
						// For example, chapter 2 with pages 1 and 3 and no existing settings ends
						// with fresh defaults for chapter 2, for (2,1) and for (2,3).
						CDtPrintSettings chapterPrintSettings = m_binderFile.EditDocument.GetChapterPrintSettings(chapterAttributeInformation.ChapterNumber);
						
						if (chapterPrintSettings == null) {
							m_binderFile.EditDocument.SetChapterPrintSettings(chapterAttributeInformation.ChapterNumber, new CDtPrintSettings());

							// Pages are visited only inside the branch that just created the
							// chapter settings, and a null page list leaves only the chapter entry
							// added.
							if (chapterAttributeInformation.LogPageInformationList != null) {
								foreach (CDtIwdPageAttributeInformation pageInformation in chapterAttributeInformation.LogPageInformationList) {
									// Page print settings are keyed by chapter number plus page
									// number, so the same page number in two chapters gets two
									// separate entries.
									CDtCompositionPlace compositionPlace = new CDtCompositionPlace(chapterAttributeInformation.ChapterNumber, pageInformation.PageNumber);

									CDtPrintSettings pagePrintSettings = m_binderFile.EditDocument.GetPagePrintSettings(compositionPlace);

									// An existing page entry is kept, so this step only fills gaps
									// and never resets settings already present.
									if (pagePrintSettings == null) {
										m_binderFile.EditDocument.SetPagePrintSettings(compositionPlace, new CDtPrintSettings());
									}
								}
							}
						}
					}
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
			}	
		}

		/// <summary>
		/// チャプタ属性情報を変換する
		/// 
		/// </summary>
		/// <param name="i_chapterAttributeInformationList">チャプタ属性情報(NullAllowed)</param>
		/// <param name="i_iwdInformationAccessor">IWD情報アクセッサ</param>
		/// <seealso cref="CDtIwdInformationAccessor"/>
		/// @note スレッド安全性：スレッドセーフではない
		private void convertIwdChapterAttribute(
			
			IList<CDtIwdChapterAttributeInformation> i_chapterAttributeInformationList,
			CDtIwdInformationAccessor i_iwdInformationAccessor) {

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_chapterAttributeInformationList, i_iwdInformationAccessor);

				if (i_chapterAttributeInformationList != null) {
					foreach (CDtIwdChapterAttributeInformation chapterAttributeInformation in i_chapterAttributeInformationList) {
						// A chapter whose attribute list is null skips only the chapter-level
						// step; its page attributes and page information below are still
						// converted.
						if (chapterAttributeInformation.InformationList != null) {
							//属性一覧から各属性に対して行う変換の確認/実施
							divideIwdChapterData(chapterAttributeInformation.InformationList, m_chapterAttributeConvertTypeDivideTable, m_chapterAttributeSimpleIdConvertTable, m_chapterAttributeSimpleValueConvertTable, m_chapterAttributeChangeConvertTable, chapterAttributeInformation.ChapterNumber, i_iwdInformationAccessor);
						}

						//各頁の属性に対する変換を行う
						convertIwdLogPageAttribute(chapterAttributeInformation.ChapterNumber, chapterAttributeInformation.LogPageAttributeInformationList, i_iwdInformationAccessor);
						// For each chapter the order is: chapter attributes, then page attributes,
						// then page information. A page-level write therefore runs after the
						// chapter-level write for the same chapter.
						convertIwdLogPageInformation(chapterAttributeInformation.ChapterNumber, chapterAttributeInformation.LogPageInformationList, i_iwdInformationAccessor);
					}
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// チャプタ情報を変換する
		/// </summary>
		/// <param name="i_chapterInformationList">IWDチャプタ情報リスト(NullAllowed)</param>
		/// <param name="i_iwdInformationAccessor">IWD情報アクセッサ</param>
		/// <seealso cref="CDtIwdChapterInformation"/>
		/// @note スレッド安全性：スレッドセーフではない
		private void convertIwdChapterInformation(

			IList<CDtIwdChapterInformation> i_chapterInformationList,
			CDtIwdInformationAccessor i_iwdInformationAccessor) {
			
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_chapterInformationList, i_iwdInformationAccessor);

				// Unlike the attribute walker above, InformationList is not checked here.
				// divideIwdChapterData enumerates it with foreach, so each chapter must carry a
				// non-null list, or a NullReferenceException is thrown.
				if (i_chapterInformationList != null) {
					foreach (CDtIwdChapterInformation chapterInformation in i_chapterInformationList) {

						//属性一覧から各属性に対して行う変換の確認/実施
						divideIwdChapterData(chapterInformation.InformationList, m_chapterConvertTypeDivideTable, m_chapterSimpleIdConvertTable, m_chapterSimpleValueConvertTable, m_chapterChangeConvertTable, chapterInformation.ChapterNumber, i_iwdInformationAccessor);
					}
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 頁属性を変換する
		/// 
		/// </summary>
		/// <param name="i_chapterNumber">章番号</param>
		/// <param name="i_logPageAttributeInformationList">頁属性情報(NullAllowed)</param>
		/// <param name="i_iwdInformationAccessor">IWD情報アクセッサ</param>
		/// <seealso cref="CDtIwdPageAttributeInformation"/> .<seealso cref="CDtIwdInformationAccessor"/>
		/// @note スレッド安全性：スレッドセーフではない
		private void convertIwdLogPageAttribute(

			int i_chapterNumber,
			IList<CDtIwdPageAttributeInformation> i_logPageAttributeInformationList,
			CDtIwdInformationAccessor i_iwdInformationAccessor) {

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterNumber, i_logPageAttributeInformationList, i_iwdInformationAccessor);

				// Each page's InformationList is passed straight into a foreach in
				// divideIwdLogPageData, so it must be non-null even though the outer list may be
				// null.
				if (i_logPageAttributeInformationList != null) {
					foreach (CDtIwdPageAttributeInformation logPageAttributeInformation in i_logPageAttributeInformationList) {
						divideIwdLogPageData(logPageAttributeInformation.InformationList, m_logPageAttributeConvertTypeDivideTable, m_logPageAttributeSimpleIdConvertTable, m_logPageAttributeSimpleValueConvertTable, m_logPageAttributeChangeConvertTable, i_chapterNumber, logPageAttributeInformation.PageNumber, i_iwdInformationAccessor);
					}
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 各頁属性を変換する
		/// </summary>
		/// <param name="i_chapterNumber">IWDチャプタ番号</param>
		/// <param name="i_logPageInformationList">IWD頁属性リスト(IEnumerable)</param>
		/// <param name="i_iwdInformationAccessor">IWD情報アクセッサー</param>
		private void convertIwdLogPageInformation(
			
			int i_chapterNumber,
			IList<CDtIwdPageAttributeInformation> i_logPageInformationList,
			CDtIwdInformationAccessor i_iwdInformationAccessor) {

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterNumber, i_logPageInformationList, i_iwdInformationAccessor);

				if (i_logPageInformationList != null) {
					// The convert type is looked up in the page-attribute divide table, the same
					// one convertIwdLogPageAttribute uses. The ID, value and change lookups come
					// from the page-information tables. A Change entry in that divide table
					// therefore needs a delegate in m_logPageChangeConvertTable too.
					foreach (CDtIwdPageAttributeInformation logPageInformation in i_logPageInformationList) {
						//属性一覧から各属性に対して行う変換の確認/実施
						divideIwdLogPageData(logPageInformation.InformationList, m_logPageAttributeConvertTypeDivideTable, m_logPageSimpleIdConvertTable, m_logPageSimpleValueConvertTable, m_logPageChangeConvertTable, i_chapterNumber, logPageInformation.PageNumber, i_iwdInformationAccessor);
					}
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
			}			
		}
		#endregion

		#region 各情報の変換処理
		/// <summary>
		/// 文書本体の各属性情報に対して区分をもとに特殊な変換を施す
		/// </summary>
		/// <param name="i_bookAttributeInformation">IWD文書本体属性(IEnumerable)</param>
		/// <param name="i_convertTypeDivideTable">変換タイプ辞書</param>
		/// <param name="i_simpleIdConvertTable">ID単純変換テーブル</param>
		/// <param name="i_simpleValueConvertTable">値単純変換テーブル</param>
		/// <param name="i_changeConvertTable">個別変換メソッドテーブル</param>
		/// <param name="i_iwdInformationAccessor">IWD情報アクセッサ</param>
		private void divideIwdBookData(

			IList<CDtAttributeInformation> i_bookAttributeInformation,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, DtConvertType> i_convertTypeDivideTable,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute> i_simpleIdConvertTable,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, Dictionary<object, object>> i_simpleValueConvertTable,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertBookMethod> i_changeConvertTable,
			CDtIwdInformationAccessor i_iwdInformationAccessor) {

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", i_bookAttributeInformation, i_convertTypeDivideTable, i_simpleIdConvertTable, i_simpleValueConvertTable, i_changeConvertTable, i_iwdInformationAccessor);

				//属性一覧から各属性に対して変換方法の確認/実施
				foreach (CDtAttributeInformation information in i_bookAttributeInformation) {
					// IDs missing from the divide table are skipped silently. The switch has no
					// default, so any other convert type also does nothing. For Change, the
					// change-table indexer throws KeyNotFoundException if no delegate is
					// registered for the ID, so both tables must agree.
					if (i_convertTypeDivideTable.ContainsKey(information.Id)) {
						switch (i_convertTypeDivideTable[information.Id]) {
							case DtConvertType.Simple:
								//一対一の変換の場合の処理
								simpleConvertDocumentData(information, i_simpleIdConvertTable, i_simpleValueConvertTable);
								break;
							case DtConvertType.Change:
								//置換の場合の処理を記載
								i_changeConvertTable[information.Id](information, i_iwdInformationAccessor);
								break;
							case DtConvertType.UnSupported:
								//非サポートにする場合の処理を記載
								m_iwdUnSupportedInformation.AddBookInformation(information);
								break;
						}
					}
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// チャプタの各属性情報に対して区分をもとに特殊な変換を施す
		/// </summary>
		/// <param name="i_chapterAttributeInformation">チャプタ属性(IEnumerable)</param>
		/// <param name="i_convertTypeDivideTable">変換タイプ辞書</param>
		/// <param name="i_simpleIdConvertTable">ID単純変換テーブル</param>
		/// <param name="i_simpleValueConvertTable">値単純変換テーブル</param>
		/// <param name="i_changeConvertTable">個別変換メソッドテーブル</param>
		/// <param name="i_chapterNumber">IWDチャプタ番号</param>
		/// <param name="i_iwdInformationAccessor">IWD情報アクセッサ</param>
		private void divideIwdChapterData(

			IList<CDtAttributeInformation> i_chapterAttributeInformation,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, DtConvertType> i_convertTypeDivideTable,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute> i_simpleIdConvertTable,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, Dictionary<object, object>> i_simpleValueConvertTable,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertChapterMethod> i_changeConvertTable,
			int i_chapterNumber,
			CDtIwdInformationAccessor i_iwdInformationAccessor) {

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_chapterAttributeInformation, i_convertTypeDivideTable, i_simpleIdConvertTable, i_simpleValueConvertTable, i_changeConvertTable, i_chapterNumber, i_iwdInformationAccessor);

				//属性一覧から各属性に対して変換方法の確認/実施
				foreach (CDtAttributeInformation information in i_chapterAttributeInformation) {
					// Same dispatch as divideIwdBookData, but the chapter number is threaded
					// through to each handler and to the unsupported record, so later reporting
					// can group attributes per chapter.
					if (i_convertTypeDivideTable.ContainsKey(information.Id)) {
						switch (i_convertTypeDivideTable[information.Id]) {
							case DtConvertType.Simple:
								//一対一の変換の場合の処理

								//単純変換を行う
								simpleConvertChapterData(information, i_simpleIdConvertTable, i_simpleValueConvertTable, i_iwdInformationAccessor, i_chapterNumber);
								break;
							case DtConvertType.Change:
								//置換の場合の処理を記載
								i_changeConvertTable[information.Id](information, i_iwdInformationAccessor, i_chapterNumber);
								break;
							case DtConvertType.UnSupported:
								//非サポートにする場合の処理を記載
								m_iwdUnSupportedInformation.AddChapterInformation(i_chapterNumber, information);
								break;
						}
					}
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 頁の各属性情報に対して区分をもとに特殊な変換を施す
		/// @note スレッド安全性：スレッドセーフではない
		/// </summary>
		/// <param name="i_logPageAttributeInformation">頁属性(IEnumerable)</param>
		/// <param name="i_convertTypeDivideTable">変換タイプ辞書</param>
		/// <param name="i_simpleIdConvertTable">ID単純変換テーブル</param>
		/// <param name="i_simpleValueConvertTable">値単純変換テーブル</param>
		/// <param name="i_changeConvertTable">個別変換メソッドテーブル</param>
		/// <param name="i_chapterNumber">IWDチャプタ番号</param>
		/// <param name="i_logPageNumber">IWD頁番号</param>
		/// <param name="i_iwdInformationAccessor">IWD情報アクセッサ</param>
		private void divideIwdLogPageData(

			IList<CDtAttributeInformation> i_logPageAttributeInformation,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, DtConvertType> i_convertTypeDivideTable,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute> i_simpleIdConvertTable,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, Dictionary<object, object>> i_simpleValueConvertTable,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertLogPageMethod> i_changeConvertTable,
			int i_chapterNumber,
			int i_logPageNumber,
			CDtIwdInformationAccessor i_iwdInformationAccessor) {

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7}", i_logPageAttributeInformation, i_convertTypeDivideTable, i_simpleIdConvertTable, i_simpleValueConvertTable, i_changeConvertTable, i_chapterNumber, i_logPageNumber, i_iwdInformationAccessor);

				// Both settings are fetched once, before the loop, and the same objects are passed
				// to every simple page conversion. The chapter settings are null if nothing
				// created them for this chapter, as initializePrintSettingsDataForChapterPage
				// does; the null is passed on as-is.
				CDtPrintSettings documentPrintSettings = m_binderFile.EditDocument.GetDocumentPrintSettings();
				CDtPrintSettings chapterPrintSettings = m_binderFile.EditDocument.GetChapterPrintSettings(i_chapterNumber);

				//属性一覧から各属性に対して変換方法の確認/実施
				foreach (CDtAttributeInformation information in i_logPageAttributeInformation) {
					if (i_convertTypeDivideTable.ContainsKey(information.Id)) {
						switch (i_convertTypeDivideTable[information.Id]) {
							case DtConvertType.Simple:
								//一対一の変換の場合の処理
								simpleConvertPageData(information, i_simpleIdConvertTable, i_simpleValueConvertTable, i_iwdInformationAccessor, i_chapterNumber, i_logPageNumber, documentPrintSettings, chapterPrintSettings);
								break;
							case DtConvertType.Change:
								//置換の場合の処理を記載
								i_changeConvertTable[information.Id](information, i_iwdInformationAccessor, i_chapterNumber, i_logPageNumber);
								break;
							case DtConvertType.UnSupported:
								//非サポートにする場合の処理を記載
								m_iwdUnSupportedInformation.AddLogPageInformation(i_chapterNumber, i_logPageNumber, information);
								break;
						}
					}
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 非変換対象IWD情報を精査する
		/// </summary>
		/// <param name="io_iwdConvertInformation">IWD変換情報(NullAllowed)</param>
		/// <param name="i_iwdInformationAccessor">IWD情報アクセッサ</param>
		/// <seealso cref="CDtIwdConvertInformation"/>.<seealso cref="CDtIwdInformationAccessor"/>
		/// <seealso cref="CDtIwdUnSupportedInformation"/>
		/// <seealso cref="CDtUnSupportedDocumentSettings"/>.<seealso cref="CDtUnSupportedChapterSettings"/>.<seealso cref="CDtUnSupportedPageSettings"/>
		/// @note スレッド安全性：スレッドセーフではない
		/// 
		private void scrutinizationUnSupportedInformationList(

			CDtIwdConvertInformation io_iwdConvertInformation,
			CDtIwdInformationAccessor i_iwdInformationAccessor) {

			try {
				// Only a fixed type name is logged in place of the argument values.
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", "CDtIwdConvertInformation");

				// The three containers are replaced with new empty ones, so any settings the
				// caller's object held before are discarded, and the method assumes the object
				// itself is not null.
				io_iwdConvertInformation.UnSupportedDocumentSettings = new CDtUnSupportedDocumentSettings();
				io_iwdConvertInformation.UnSupportedChapterSettingsList = new List<CDtUnSupportedChapterSettings>();
				io_iwdConvertInformation.UnSupportedPageSettingsList = new List<CDtUnSupportedPageSettings>();

				//文書本体の非サポート情報を設定する
				divideIwdBookDataUnSupportedInformation(io_iwdConvertInformation.UnSupportedDocumentSettings, i_iwdInformationAccessor);

				//チャプタの非サポート情報を設定する。
				if (m_iwdUnSupportedInformation.UnSupportedChapterInformation != null) {
					// One fresh settings object per chapter key is filled through ref. The callee
					// may replace it with null, which the check below uses to skip adding that
					// chapter.
					foreach (int chapterNumber in m_iwdUnSupportedInformation.UnSupportedChapterInformation.Keys) {
						CDtUnSupportedChapterSettings unSupportedChapterSettings = new CDtUnSupportedChapterSettings();
						divideIwdChapterDataUnSupportedInformation(ref unSupportedChapterSettings, chapterNumber, i_iwdInformationAccessor);

						if (unSupportedChapterSettings != null) {
							io_iwdConvertInformation.UnSupportedChapterSettingsList.Add(unSupportedChapterSettings);
						}
					}
				}

				//頁の非サポート情報を設定する
				if (m_iwdUnSupportedInformation.UnSupportedLogPageInformation != null) {
					// The page map is nested: chapter number to page number to attribute list, and
					// one page settings object is built for each page key.
					foreach (int chapterNumber in m_iwdUnSupportedInformation.UnSupportedLogPageInformation.Keys) {
						Dictionary<int, List<CDtAttributeInformation>> unSupportedPageSettings = m_iwdUnSupportedInformation.UnSupportedLogPageInformation[chapterNumber];

						foreach (int logPageNumber in unSupportedPageSettings.Keys) {
							CDtUnSupportedPageSettings unSupportedLogPageSettings = new CDtUnSupportedPageSettings();
							bool flgPrintSl = divideIwdLogPageUnSupportedInformation(ref unSupportedLogPageSettings, chapterNumber, logPageNumber, i_iwdInformationAccessor);

							// IsDocumentToc only ever goes from false to true. It may already be
							// true from the document-body step above, and once any page reports
							// true it stays true. For example, pages returning false, true, false
							// leave it true.
							if ((!io_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentToc) && (flgPrintSl)) {
								io_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentToc = flgPrintSl;
							}

							// A page is added only when the ref call left a non-null object, in
							// the same way as the chapter list above.
							if (unSupportedLogPageSettings != null) {
								io_iwdConvertInformation.UnSupportedPageSettingsList.Add(unSupportedLogPageSettings);
							}
						}
					}
				}

				//ヘッダフッタ非サポート情報
				io_iwdConvertInformation.UnSupportedHeaderFooterSettings = m_iwdUnSupportedInformation.UnSupportedHeaderFooterInformation;

				//イメージ素材、テキストスタンプぺーしできなかったイメージリスト
				io_iwdConvertInformation.UnSupportedImageStampList = m_iwdUnSupportedInformation.UnSupportedImageStampList;

				//タブ文字列がペーストできなかったときのフォント名称
				io_iwdConvertInformation.LostTabStringVerticalFontName = m_iwdUnSupportedInformation.LostTabStringVerticalFontName;

				//印刷しないスタンプがペーストできなかったときのフォント名称
				io_iwdConvertInformation.LostTextStampVerticalFontName = m_iwdUnSupportedInformation.LostTextStampVerticalFontName;

				//変換エラー情報
				io_iwdConvertInformation.AnnotationConvertResult = m_iwdUnSupportedInformation.AnnotationConvertResult;

				//変換された文字色/タブフォント/タブ文字列フォントが適用されるようにフォント情報を追加する
				setAnnotationFontInfo(io_iwdConvertInformation);
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region 共通一対一変換
		/// <summary>
		/// 単純変換処理を行う(IWD文書本体情報を変換するときに使用)
		/// </summary>
		/// <param name="i_attributeInformation">IWD属性情報</param>
		/// <param name="i_idConvertTable">IWDからバインダーProの属性IDへの変換テーブル</param>
		/// <param name="i_valueConvertTable">IWDからバインダーProの属性値への変換テーブル</param>
		/// 
		//Stryker disable once all
		private void simpleConvertDocumentData(
			
			CDtAttributeInformation i_attributeInformation,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute> i_idConvertTable,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, Dictionary<object, object>> i_valueConvertTable) {

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_attributeInformation, i_idConvertTable, i_valueConvertTable);

				// Attributes whose ID has no entry in the ID table write nothing.
				if (i_idConvertTable.ContainsKey(i_attributeInformation.Id)) {
					Dictionary<object, object> valueConvertTable = null;

					if (i_valueConvertTable.ContainsKey(i_attributeInformation.Id)) {
						valueConvertTable = i_valueConvertTable[i_attributeInformation.Id];
					}

					object outValue = null;

					// A value is produced only when a value table exists for this ID. An ID that
					// has an ID mapping but no value table writes nothing. A value found in the
					// table is replaced, and any other value passes through unchanged. For
					// example, with the table {0 → A}, value 0 writes A and value 5 writes 5. A
					// null Value here makes Dictionary.ContainsKey throw ArgumentNullException.
					if (valueConvertTable != null) {
						if (valueConvertTable.ContainsKey(i_attributeInformation.Value)) {
							outValue = valueConvertTable[i_attributeInformation.Value];
						} else {
							outValue = i_attributeInformation.Value;
						}
					}
					// A table entry that maps to null also suppresses the write, the same as
					// having no value table.
					if (outValue != null) {
						DtAttribute outId = i_idConvertTable[i_attributeInformation.Id];
						switch (i_attributeInformation.Id) {
							// BkltVolPage is stored as an int. Convert.ToInt32 with the invariant
							// culture turns a value such as the string "12" into 12, and it throws
							// FormatException for text that is not a number.
							case CDtIwdInformation.DtIwdAttributeId.BkltVolPage:
								int volPage = System.Convert.ToInt32(outValue, CultureInfo.InvariantCulture);
								m_binderFile.EditDocument.SetDocumentValue(outId, volPage);
								break;
							default:
								m_binderFile.EditDocument.SetDocumentValue(outId, outValue);
								break;
						}
					}
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 単純変換処理を行う(IWD章情報を変換するときに使用)
		/// </summary>
		/// <param name="i_attributeInformation">IWD属性情報</param>
		/// <param name="i_idConvertTable">IWDからバインダーProの属性IDへの変換テーブル</param>
		/// <param name="i_valueConvertTable">IWDからバインダーProの属性値への変換テーブル</param>
		private void simpleConvertChapterData(
			
			CDtAttributeInformation i_attributeInformation,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute> i_idConvertTable,
			Dictionary<CDtIwdInformation.DtIwdAttributeId, Dictionary<object, object>> i_valueConvertTable,
			CDtIwdInformationAccessor i_iwdInformationAccessor,
			int i_chapterNumber) {

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_attributeInformation, i_idConvertTable, i_valueConvertTable, i_chapterNumber);

				if (i_idConvertTable.ContainsKey(i_attributeInformation.Id)) {
					Dictionary<object, object> valueConvertTable = null;
					if (i_valueConvertTable.ContainsKey(i_attributeInformation.Id)) {
						valueConvertTable = i_valueConvertTable[i_attributeInformation.Id];
					}

					// Same lookup rules as simpleConvertDocumentData: no value table means no
					// write, and unmatched values pass through unchanged. The write goes through
					// simpleConvertChapterDataSetValue together with the accessor and chapter
					// number, so any per-ID handling is done there rather than in a switch here.
					if (valueConvertTable != null) {
						object outValue = null;
						if (valueConvertTable.ContainsKey(i_attributeInformation.Value)) {
							outValue = valueConvertTable[i_attributeInformation.Value];
						} else {
							outValue = i_attributeInformation.Value;
						}

						// A null result, whether from the table or from a null source value that
						// passed through, skips the write.
						if (outValue != null) {
							DtAttribute outId = i_idConvertTable[i_attributeInformation.Id];
							simpleConvertChapterDataSetValue(outId, outValue, i_attributeInformation, i_iwdInformationAccessor, i_chapterNumber);
						}
					}
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}		
		#endregion
	}
}
