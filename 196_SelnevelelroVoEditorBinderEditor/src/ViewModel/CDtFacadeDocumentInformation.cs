using System;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel {
	/// <summary>
	/// elroVo アプリケーション
	/// Binderエディタ ドキュメント情報クラス
	/// </summary>
	internal class CDtFacadeDocumentInformation	: IDtBinderDocumentInformation {
		/// <summary>
		/// Binderビジネスステータスの公開ビュー
		/// </summary>
		private CDtBinderStatusViewModel m_binderStatusViewModel;

		/// <summary>
		/// コンストラクタをprivateなものにする。
		/// </summary>
		private CDtFacadeDocumentInformation() { }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_binderStatusViewModel">Binderビジネスステータスの公開ビュー</param>
		public CDtFacadeDocumentInformation(CDtBinderStatusViewModel i_binderStatusViewModel) {
			// Rejected here because every method dereferences this view model, so a null would
			// otherwise fail on each later call instead of at construction.
			if (null == i_binderStatusViewModel) {
				throw new ArgumentNullException("i_binderStatusViewModel");
			}
			this.m_binderStatusViewModel = i_binderStatusViewModel;
		}

		/// <summary>
		/// 印刷モードを取得する。
		/// </summary>
		/// <returns>印刷モードの属性値</returns>
		public DtPrintMode GetPrintMode() {
			// Every method asks for the access agent on each call and keeps no copy, so reads
			// always go through whatever agent the status view returns at that moment.
			return this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPrintMode();
		}

		/// <summary>
		/// ドキュメント情報を取得する。
		/// </summary>
		/// <param name="i_attributeKey">ドキュメント情報の属性キー</param>
		/// <returns>ドキュメント情報の属性値</returns>
		public object GetDocumentValue(DtAttribute i_attributeKey) {
			return this.m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(i_attributeKey);
		}

		/// <summary>
		/// 原稿の中綴じ情報を取得する。
		/// </summary>
		/// <param name="o_bookOpening">中綴じ情報</param>
		/// <returns>取得結果(true:取得成功、false:取得失敗)</returns>
		public bool TryGetBookOpening(out DtBookOpening o_bookOpening) {
			// The result and o_bookOpening come straight from the agent, including the value left
			// in o_bookOpening when it returns false.
			return this.m_binderStatusViewModel.GetFacadeAccessAgent().TryGetBookOpening(out o_bookOpening);
		}

		/// <summary>
		/// chapter設定が存在しているかどうか判定
		/// </summary>
		/// <param name="i_chapterIndex">章のインデックス値</param>
		/// <returns>true=chapter設定が存在している、false=chapter設定が存在していない</returns>
		public bool IsExistChapterSettings(int i_chapterIndex) {
			// The chapter index is passed on unchanged; this class does no range check, so
			// out-of-range handling is left to the agent.
			return this.m_binderStatusViewModel.GetFacadeAccessAgent().IsExistChapterSettings(i_chapterIndex);
		}

		/// <summary>
		/// 章情報を取得する。
		/// </summary>
		/// <param name="i_chapterIndex">章のインデックス値</param>
		/// <param name="i_attributeKey">章情報の属性キー</param>
		/// <returns>章情報の属性値</returns>
		public object GetChapterValue(int i_chapterIndex, DtAttribute i_attributeKey) {
			return this.m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterValue(
				i_chapterIndex,
				i_attributeKey);
		}

		/// <summary>
		/// 章名を取得する。
		/// </summary>
		/// <param name="i_chapterIndex">章のインデックス値</param>
		/// <returns>章名</returns>
		public string GetChapterName(int i_chapterIndex) {
			return this.m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterName(
				i_chapterIndex);
		}

		/// <summary>
		/// 章IDを取得する。
		/// </summary>
		/// <param name="i_chapterIndex">章のインデックス値</param>
		/// <returns>章ID</returns>
		public uint ConvertToChapterIDFromChapterIndex(int i_chapterIndex) {
			// Maps a chapter position to its uint ID; the same chapter keeps its ID even if its
			// index changes.
			return this.m_binderStatusViewModel.GetFacadeAccessAgent().ConvertToChapterIDFromChapterIndex(
				i_chapterIndex);
		}

		/// <summary>
		/// 目次章か判定する。
		/// </summary>
		/// <param name="i_chapterIndex">章のインデックス値</param>
		/// <returns>true=目次章、false=目次章以外</returns>
		public bool IsContentsChapter(int i_chapterIndex) {
			return this.m_binderStatusViewModel.GetFacadeAccessAgent().IsContentsChapter(i_chapterIndex);
		}

		/// <summary>
		/// 対象ページの設定情報が存在するか判定する。
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス値</param>
		/// <returns>true=対象ページの設定情報が存在する
		/// false=対象ページの設定情報が存在しない</returns>
		public bool IsExistPageSettings(int i_pageIndex) {
			// The page index is passed on unchanged, as with the chapter methods.
			return this.m_binderStatusViewModel.GetFacadeAccessAgent().IsExistPageSettings(i_pageIndex);
		}

		/// <summary>
		/// ページ情報を取得する。
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス値</param>
		/// <param name="i_attributeKey">ページ情報の属性キー</param>
		/// <returns>ページ情報の属性値</returns>
		public object GetPageValue(int i_pageIndex, DtAttribute i_attributeKey) {
			return this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPageValue(
				i_pageIndex,
				i_attributeKey);
		}

		/// <summary>
		/// 目次ページか判定する。
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス値</param>
		/// <returns>true=目次ページ、false=目次ページ以外</returns>
		public bool IsContentsPage(int i_pageIndex) {
			return this.m_binderStatusViewModel.GetFacadeAccessAgent().IsContentsPage(i_pageIndex);
		}
	}
}
