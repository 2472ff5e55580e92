/*
 * Collects the glyphs to draw on the table-of-contents pages in five separate lists: chapter-name
 * indicators, chapter names, page numbers, leader lines and the title. All five lists are created
 * by the constructor, filled by the Add methods and exposed only as read-only views. Every Add
 * method rejects null with a logged ArgumentNullException and otherwise appends to the end of its
 * list. The exception is AddTitle, which can also insert at the front. Nothing ties the lists to
 * one another, so callers that need them to line up must add to them in matching order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Binder.Text;

namespace Selnevel.elroVo.Binder.Contents
{
	/// <summary>
	/// 目次上に描画する表示要素を示すクラス
	/// </summary>
	internal class CDtDrawContents
	{
		#region member variables
		/// <summary>章名インジケータリスト</summary>
		private List<CDtGlyphData> _headerSignList;
		/// <summary>章名リスト</summary>
		private List<CDtGlyphData> _chapterNameList;
		/// <summary>ページ番号リスト</summary>
		private List<CDtGlyphData> _pageNoList;
		/// <summary>リーダー線リスト</summary>
		private List<CDtGlyphData> _leadLineList;
		/// <summary>目次のタイトル</summary>
		private List<CDtGlyphData> _titleList;
		#endregion member variables

		#region properties
		/// <summary>章名の頭に表示するインジケータの表示要素を取得します。</summary>
		public ReadOnlyCollection<CDtGlyphData> HeaderSignList
		{
			// AsReadOnly wraps the live list without copying it, so glyphs added later also show
			// up through a view taken earlier, and callers cannot change the list through it.
			get { return this._headerSignList.AsReadOnly(); }
		}

		/// <summary>章名ストリーム表示要素を取得します。</summary>
		public ReadOnlyCollection<CDtGlyphData> ChapterNameList
		{
			get { return this._chapterNameList.AsReadOnly(); }
		}

		/// <summary>ページ番号の表示要素を取得します。</summary>
		public ReadOnlyCollection<CDtGlyphData> PageNoList
		{
			get { return this._pageNoList.AsReadOnly(); }
		}

		/// <summary>リーダー線の表示要素を取得します。</summary>
		public ReadOnlyCollection<CDtGlyphData> LeadLineList
		{
			get { return this._leadLineList.AsReadOnly(); }
		}

		/// <summary>タイトルの表示要素を取得します。</summary>
		public ReadOnlyCollection<CDtGlyphData> TitleList
		{
			get { return this._titleList.AsReadOnly(); }
		}
		#endregion properties

		#region constructors and destructor
		/// <summary>constructor</summary>
		public CDtDrawContents()
		{
			// All five lists are created here, so none of the properties ever return a wrapper
			// around null.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				_chapterNameList = new List<CDtGlyphData>();
				_pageNoList = new List<CDtGlyphData>();
				_leadLineList = new List<CDtGlyphData>();
				_headerSignList = new List<CDtGlyphData>();
				_titleList = new List<CDtGlyphData>();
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

		#region standard methods
		/// <summary>
		/// この型のインスタンスを表す、表示可能な文字列を取得する
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}" +
					" HeaderSignList: {1}" +
					" ChapterNameList: {2}" +
					" PageNoList: {3}" +
					" LeadLineList: {4}" +
					" TitleList: {5}",
					base.ToString(),
					HeaderSignList,
					ChapterNameList,
					PageNoList,
					LeadLineList,
					TitleList);
		}
		#endregion standard methods

		#region methods
		/// <summary>
		/// 章名列の描画情報の追加
		/// </summary>
		/// <param name="i_addText">章名列の文字</param>
		internal void AddChapterName(CDtGlyphData i_addText)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_addText);
				if (i_addText == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_addText");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				// Duplicates are not checked. The same glyph object added twice appears twice.
				_chapterNameList.Add(i_addText);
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
		/// <summary>
		/// ページ番号列の描画情報を追加
		/// </summary>
		/// <param name="i_addText">ページ番号列の文字</param>
		internal void AddPageNo(CDtGlyphData i_addText)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_addText);
				if (i_addText == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_addText");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				// Page numbers are kept in the order they are added. Nothing here matches them up
				// with the chapter-name list.
				_pageNoList.Add(i_addText);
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
		/// <summary>
		/// リーダー線の描画情報を追加
		/// </summary>
		/// <param name="i_addText">リーダー線の文字</param>
		internal void AddLeadLine(CDtGlyphData i_addText)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
					"Argument1 = {0}", i_addText);
				if (i_addText == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_addText");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				// Leader lines are appended in call order, just like the other lists.
				_leadLineList.Add(i_addText);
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

		/// <summary>
		/// 章名インジケータの描画情報を追加
		/// </summary>
		/// <param name="i_addText">章名インジケータの文字</param>
		internal void AddHeaderSign(CDtGlyphData i_addText)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_addText);
				if (i_addText == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_addText");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				// Indicators are appended in call order. Their positions are not checked against
				// the chapter-name list.
				_headerSignList.Add(i_addText);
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

		/// <summary>
		/// 文字の描画情報を追加
		/// </summary>
		/// <param name="i_addText">描画文字</param>
		/// <param name="i_isAddFront">先頭に追加の有無 true::先頭に追加 false::末尾に追加</param>
		internal void AddTitle(CDtGlyphData i_addText, bool i_isAddFront)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
					"Argument1 = {0} : Argument2 = {1}", i_addText, i_isAddFront);
				if (i_addText == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_addText");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// With true the glyph goes to index 0. For example, adding A at the end and then B
				// at the front gives [B, A].
				if (i_isAddFront)
				{
					// 先頭に追加
					_titleList.Insert(0, i_addText);
				}
				else
				{
					// 末尾に追加
					_titleList.Add(i_addText);
				}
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
		#endregion methods
	}
}
