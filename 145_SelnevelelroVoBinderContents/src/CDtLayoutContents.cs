/*
 * Holds the whole table-of-contents layout result: one title layout plus the chapter layouts in
 * the order they were added. The chapter list is created in the constructor, grows only through
 * AddChapterContents, which rejects null, and is exposed read-only. Title has no default and stays
 * null until a caller sets it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Binder.Contents
{
	/// <summary>
	/// 目次上のレイアウトを取得した結果
	/// </summary>
	internal class CDtLayoutContents
	{
		#region member variables
		/// <summary>
		/// Chapter layouts in the order they were added. Nothing here sorts or removes them.
		/// </summary>
		private List<CDtLayoutChapter> _chapters;
		#endregion member variables

		#region properties
		/// <summary>
		/// 章の位置や文字列情報を格納したリストを取得します。
		/// </summary>
		public ReadOnlyCollection<CDtLayoutChapter> Chapters
		{
			// Wraps the live list without copying it, so chapters added after a caller takes this
			// view still appear in it.
			get { return this._chapters.AsReadOnly(); }
		}

		/// <summary>
		/// タイトルのレイアウト情報を取得、設定します
		/// </summary>
		public CDtLayoutData Title
		{
			// Not set by the constructor, so Title is null until a caller assigns it.
			get;
			set;
		}
		#endregion properties

		#region constructors and destructor
		/// <summary>constructor</summary>
		public CDtLayoutContents()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
				_chapters = new List<CDtLayoutChapter>();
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
					" Title: {1}" +
					" Chapters: {2}",
					base.ToString(),
					this.Title,
					this.Chapters);
		}
		#endregion standard methods

		#region methods
		/// <summary>
		/// 章情報を設定します。
		/// </summary>
		/// <param name="i_addlayoutChapter">追加する章</param>
		internal void AddChapterContents(CDtLayoutChapter i_addlayoutChapter)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
					"Argument1 = {0}", i_addlayoutChapter);
				if (i_addlayoutChapter == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_addlayoutChapter");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// The same chapter object can be added more than once. No duplicate check is made.
				_chapters.Add(i_addlayoutChapter);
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
