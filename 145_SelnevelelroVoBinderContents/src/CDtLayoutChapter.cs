/*
 * Holds the layout result for one table-of-contents chapter entry: one chapter-name indicator, one
 * leader line and one page number as settable properties, plus a list of chapter-name pieces. The
 * list is created in the constructor and only grows through AddChapterNameList, which rejects
 * null. Outside callers see it only through a read-only view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Binder.Contents
{
	/// <summary>
	/// 目次上の章のレイアウトを取得した結果
	/// </summary>
	internal class CDtLayoutChapter
	{
		#region member variables
		/// <summary>章名リスト</summary>
		private List<CDtLayoutData> m_chapterNameList;
		#endregion member variables

		#region properties
		/// <summary>章名インジケータの表示文字列と位置を取得、設定します</summary>
		public CDtLayoutData HeaderSign
		{
			// No default is assigned. The indicator, leader line and page number are null until a
			// caller sets them, so readers must handle null.
			get;
			set;
		}

		/// <summary>章名ストリーム表示文字列と位置を取得します。</summary>
		public ReadOnlyCollection<CDtLayoutData> ChapterNameList
		{
			// Returns a read-only wrapper over the live list, so pieces added later show up
			// through it as well.
			get { return this.m_chapterNameList.AsReadOnly(); }
		}

		/// <summary>リーダー線の表示文字列と位置を取得、設定します</summary>
		public CDtLayoutData LeadLine
		{
			get;
			set;
		}

		/// <summary>ページ番号の表示文字列と位置を取得、設定します</summary>
		public CDtLayoutData PageNo
		{
			get;
			set;

		}
		#endregion properties

		#region constructors and destructor
		/// <summary>constructor</summary>
		public CDtLayoutChapter()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
				// Created here so ChapterNameList never wraps null, even for a chapter with no
				// name pieces.
				m_chapterNameList = new List<CDtLayoutData>();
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
			return
				string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}" +
											 " HeaderSign: {1}" +
											 " ChapterNameList: {2}" +
											 " LeadLine: {3}" +
											 " PageNo: {4}",
											 base.ToString(),
											 HeaderSign,
											 ChapterNameList,
											 LeadLine,
											 PageNo);
		}
		#endregion standard methods

		#region methods
		/// <summary>
		/// 章名レイアウトリストを追加する。
		/// </summary>
		/// <param name="i_layoutData">章名レイアウト</param>
		internal void AddChapterNameList(CDtLayoutData i_layoutData)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
					"Argument1 = {0}", i_layoutData);
				if (i_layoutData == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_layoutData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				// Pieces are kept in the order added. No check is made for duplicates or for
				// overlapping positions.
				m_chapterNameList.Add(i_layoutData);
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
