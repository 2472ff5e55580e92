/*
 * Holds the table-of-contents settings: a title, a settings object, per-chapter visibility flags,
 * and flags recording whether header/footer layout and chapter header/footer setup were done. The
 * copy constructor and Clone make a copy that shares no list with its source: the visibility list
 * is rebuilt, Settings goes through its own Copy, and the flags are copied by value.
 * SetVisibilityChapters also copies the caller's list, so later edits to that list do not reach
 * this object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
	/// <summary>
	/// 目次の付与情報。
	/// </summary>
	public class CDtContentsInformation : IDtContentsInformation
	{
		#region プロパティ

		/// <summary>
		/// タイトルを取得または設定します。
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// 目次の付与情報を取得または設定します。
		/// </summary>
		public CDtContentsSettings Settings { get; set; }

		/// <summary>
		/// 目次を作成する章の表示可否を取得または設定します。
		/// </summary>
		public IList<bool> VisibilityChapters { get; private set; }

		/// <summary>
		/// ヘッダーフッター処理が目次作成より前に行われたかどうかを取得または設定します。
		/// null: 未設定値、true: 前に行われた、false: 前に行われていない
		/// </summary>
		public bool? IsHeaderFooterLayoutedPage { get; set; }

		/// <summary>
		/// ヘッダーフッター処理が目次の真前で行われたかどうかを取得または設定します。
		/// 頭ずれなどで目次ページが足りないのでページ数ができた場合、
		/// ヘッダーフッターは実行済みだがページ数はできてない->次にページ数作成する必要があるときにフラグを設定する
		/// null: 未設定値、true: 前に行われた、false: 前に行われていない
		/// </summary>
		public bool? IsHeaderFooterLayoutedPageCount { get; set; }

		/// <summary>
		/// 章ヘッダフッターの表示位置設定を行ったかを取得または設定します。
		/// false:未設定, true:設定済み
		/// ドキュメント変換直後はfalse。
		/// ドキュメントが不正になる処理を行った場合にfalseとなる。
		/// </summary>
		public bool IsChapterHeaderFooterSetUp { get; internal set; }

		#endregion

		#region コンストラクタ/デストラクタ

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		public CDtContentsInformation()
		{
			this.Title = string.Empty;
			this.Settings = null;
			// An empty, non-null list, so readers can enumerate it before any visibility is set.
			this.VisibilityChapters = new List<bool>();
			// Null means not yet determined, as distinct from an explicit true or false.
			this.IsHeaderFooterLayoutedPage = null;
			this.IsHeaderFooterLayoutedPageCount = null;
			// Starts false; outside this assembly it can only be read, not set.
			this.IsChapterHeaderFooterSetUp = false;
		}

		/// <summary>
		/// 引数を指定して、インスタンスを初期化します。
		/// </summary>
		/// <param name="i_contentsInformation">複製元の目次の付与情報。</param>
		/// <exception cref="ArgumentNullException">
		/// 引数i_contentsInformationがnullのときにスローされます。</exception>
		public CDtContentsInformation(CDtContentsInformation i_contentsInformation)
		{
			if (i_contentsInformation == null)
			{
				throw new ArgumentNullException("i_contentsInformation");
			}

			// string.Copy gives the clone its own string instance.
			this.Title = string.Copy(i_contentsInformation.Title);
			// Settings is duplicated through its Copy method rather than shared with the source.
			this.Settings = i_contentsInformation.Settings.Copy();
			// A new list, so changing the clone's visibility flags does not change the source's.
			this.VisibilityChapters = new List<bool>(i_contentsInformation.VisibilityChapters);
			this.IsHeaderFooterLayoutedPage = i_contentsInformation.IsHeaderFooterLayoutedPage;
			this.IsHeaderFooterLayoutedPageCount = i_contentsInformation.IsHeaderFooterLayoutedPageCount;
			this.IsChapterHeaderFooterSetUp = i_contentsInformation.IsChapterHeaderFooterSetUp;
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 目次を作成する章の表示可否を設定します。
		/// </summary>
		/// <param name="i_visibilityChapters">目次を作成する章の表示可否。</param>
		public void SetVisibilityChapters(IList<bool> i_visibilityChapters)
		{
			// The argument is copied into a new List, so the caller keeps ownership of its list; a
			// null argument makes the List constructor throw ArgumentNullException.
			this.VisibilityChapters = new List<bool>(i_visibilityChapters);
		}

		/// <summary>
		/// オブジェクトの文字列表記を返します。
		/// </summary>
		/// <returns>オブジェクトの文字列表記を返します。</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Use CIwToStringFormatter.")]
		public override string ToString()
		{
			// Formats name/value pairs through CIwToStringFormatter, with the base object's text
			// first.
			return CIwToStringFormatter.Format(
				CultureInfo.CurrentCulture,
				"Base", base.ToString(),
				"Title", this.Title,
				"Settings", this.Settings,
				"VisibilityChapters", this.VisibilityChapters,
				"IsHeaderFooterLayoutedPage", this.IsHeaderFooterLayoutedPage,
				"IsHeaderFooterLayoutedPageCount", this.IsHeaderFooterLayoutedPageCount,
				"IsChapterHeaderFooterSetUp", this.IsChapterHeaderFooterSetUp
				);
		}
		#endregion

		/// <summary>
		/// 複製を作成します。
		/// </summary>
		/// <returns>複製した目次の付与情報を返します。</returns>
		public IDtContentsInformation Clone()
		{
			// Delegates to the copy constructor, so Clone and the copy constructor always produce
			// the same result.
			return new CDtContentsInformation(this);
		}
	}
}
