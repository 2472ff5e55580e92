using System.Collections.Generic;
using System.Drawing;

namespace Selnevel.elroVo.DocumentModel.Common
{
	/// <summary>
	/// ドキュメント構成（章・ページ）を参照・編集するためのインターフェース。
	/// </summary>
	public interface IDtDocumentDataAccessObject
	{
		/// <summary>
		/// Gets an total page count.
		/// </summary>
		/// <returns>.</returns>
		int GetTotalPageCount();

		/// <summary>
		/// 章の数を取得する
		/// </summary>
		/// <returns>指定ドキュメントに保有する章の数。</returns>
		int GetChapterCount();

		/// <summary>
		/// ドキュメントの指定の章のページ数を取得する
		/// </summary>
		/// <param name="i_chapterIndex">指定章のIndex。</param>
		/// <returns>指定章が保有するページの数。</returns>
		int GetPageCountInChapter(int i_chapterIndex);

		/// <summary>
		/// 指定章を取得する
		/// </summary>
		/// <param name="i_chapterIndex">章の位置を表すインデックス</param>
		/// <returns>指定位置の章。</returns>
		CDtChapterComposition GetChapter(int i_chapterIndex);

		/// <summary>
		/// 指定位置のページの情報を取得する。
		/// </summary>
		/// <param name="i_pagePosition">ページ位置を表すオブジェクト</param>
		/// <returns>指定位置のページの情報。</returns>
		CDtPageComposition GetPage(CDtCompositionPlace i_pagePosition);

		/// <summary>
		/// 指定位置のページインデックスを取得する
		/// </summary>
		/// <param name="i_position">ページ位置を表すオブジェクト</param>
		/// <returns>ページのインデックス</returns>
		int GetPageIndex(CDtCompositionPlace i_position);

		/// <summary>
		/// pageindexにより番号を取得する
		/// </summary>
		/// <param name="i_pageIndex">ページのindex</param>
		/// <returns>ページ番号</returns>
		CDtCompositionPlace GetPositionFromPageIndex(int i_pageIndex);

		/// <summary>
		/// 最終ページのインデックスを取得する
		/// </summary>
		/// <returns>最終ページのインデックス</returns>
		CDtCompositionPlace GetLastPosition();

		/// <summary>
		/// Gets the first page index in chapter.
		/// </summary>
		/// <param name="i_chapterIndex">Index of the chapter.</param>
		/// <returns>.</returns>
		int GetFirstPageIndexInChapter(int i_chapterIndex);

		/// <summary>
		/// 指定章が保有するページ配列を取得する
		/// </summary>
		/// <param name="i_chapterIndex">指定章のIndex。</param>
		/// <returns>指定章が保有するページIndex配列。</returns>
		IList<int> GetPageIndexListInChapter(int i_chapterIndex);

		/// <summary>
		/// 章が目次の章であるかを判定する
		/// </summary>
		/// <remarks>
		/// コメント：派生クラスでオーバーライドして使う
		/// </remarks>
		/// <param name="i_chapterIndex">章Index</param>
		/// <returns>true:指定の章は目次の章である</returns>
		bool IsContentsChapter(int i_chapterIndex);

		/// <summary>
		/// ページが目次のページであるかを判定する
		/// </summary>
		/// <remarks>
		/// コメント：派生クラスでオーバーライドして使う
		/// </remarks>
		/// <param name="i_pageIndex">ページIndex</param>
		/// <returns>true:指定のページは目次のページである</returns>
		bool IsContentsPage(int i_pageIndex);

		/// <summary>
		/// 章を削除する
		/// </summary>
		/// <param name="i_deleteChapterIndex">削除する章Index</param>
		void DeleteChapter(int i_deleteChapterIndex);

		/// <summary>
		/// ページを削除する
		/// </summary>
		/// <param name="i_deletePagePosition">削除するページの位置</param>
		void DeletePage(CDtCompositionPlace i_deletePagePosition);

		/// <summary>
		/// ドキュメント内のページを移動する（挿入位置指定）
		/// </summary>
		/// <remarks>
		/// i_srcPositionの指しているページをi_dstPositionの指している場所ページを挿入。
		/// i_srcPositionより前にページが挿入される。
		/// ※i_srcPosition, i_dstPositionは、移動処理前の状態にて指定。
		/// </remarks>
		/// <param name="i_newPagePosition">移動先の指示。</param>
		/// <param name="i_targetPagePosition">移動対象ページの位置</param>
		void MovePage(CDtCompositionPlace i_newPagePosition, CDtCompositionPlace i_targetPagePosition);

		/// <summary>
		/// 章の挿入
		/// </summary>
		/// <param name="i_insertChapterIndex">挿入する章Index</param>
		/// <param name="i_insertChapterName">章の名前</param>
		void InsertNewChapter(int i_insertChapterIndex, string i_insertChapterName);

		/// <summary>
		/// 章の挿入（第2引数指定）
		/// </summary>
		/// <param name="i_insertChapterIndex">挿入する章Index</param>
		/// <param name="i_chapter">挿入する章の情報</param>
		void InsertChapter(int i_insertChapterIndex, CDtChapterComposition i_chapter);

		/// <summary>
		/// 章のクローンを挿入する
		/// </summary>
		/// <param name="i_insertChapterIndex">挿入する章Index</param>
		/// <param name="i_originalChapter">コピー元の章の情報</param>
		/// <param name="i_useCopiedVariableField">章、及びページの可変情報を引き継ぐかどうか</param>
		void InsertCloneChapter(int i_insertChapterIndex, CDtChapterComposition i_originalChapter, bool i_useCopiedVariableField);

		/// <summary>
		/// 章＿ページ番号のような継承対応を行った章を挿入する
		/// </summary>
		/// <param name="i_sourceChapterIndex">参照していく章Index</param>
		/// <param name="i_insertChapterIndex">挿入する章Index</param>
		/// <param name="i_insertChapterName">章の名前</param>
		void InsertInheritedChapter(int i_sourceChapterIndex, int i_insertChapterIndex, string i_insertChapterName);

		/// <summary>
		/// ページの挿入（新規）
		/// </summary>
		/// <param name="i_insertPosition">挿入の位置</param>
		void InsertNewPage(CDtCompositionPlace i_insertPosition);

		/// <summary>
		/// ページの挿入（第2引数指定）
		/// </summary>
		/// <param name="i_insertPosition">挿入の位置</param>
		/// <param name="i_page">参照するページ構成情報</param>
		void InsertPage(CDtCompositionPlace i_insertPosition, CDtPageComposition i_page);

		/// <summary>
		/// ページのクローンを挿入する
		/// </summary>
		/// <param name="i_insertPosition">挿入の位置</param>
		/// <param name="i_originalPage">参照するページ構成情報</param>
		/// <param name="i_useCopiedVariableField">使用する可変フィールドの情報</param>
		void InsertClonePage(CDtCompositionPlace i_insertPosition, CDtPageComposition i_originalPage, bool i_useCopiedVariableField);

		/// <summary>
		/// 番号挿入を行ったページを挿入する
		/// </summary>
		/// <param name="i_sourcePagePosition">参照もととなるページ位置</param>
		/// <param name="i_insertPosition">挿入の位置</param>
		void InsertInheritedPage(CDtCompositionPlace i_sourcePagePosition, CDtCompositionPlace i_insertPosition);

		/// <summary>
		/// 指定位置のページに対して、用紙サイズを更新する
		/// </summary>
		/// <param name="i_postion">用紙サイズ指定のための位置。</param>
		/// <param name="i_pageSize">位置に適用される用紙サイズ。</param>
		void UpdatePaperSize(CDtCompositionPlace i_postion, Size i_pageSize);

		/// <summary>
		/// 章の目次種別を更新する
		/// </summary>
		/// <remarks>
		/// コメント：派生クラスでオーバーライドして使う
		/// </remarks>
		/// <param name="i_chapterIndex">章Index</param>
		/// <param name="i_isContents">true:着脱対象の章を、目次章へ着脱 false:着脱対象の章を、目次章から着脱</param>
		void UpdateContentsType(int i_chapterIndex, bool i_isContents);

		/// <summary>
		/// 目次に章を表示する/しない設定を更新する
		/// </summary>
		/// <remarks>
		/// コメント：派生クラスでオーバーライドして使う
		/// </remarks>
		/// <param name="i_chapterIndex">章Index</param>
		/// <param name="i_isVisibility">true:目次に表示する flase:目次から除外する</param>
		void UpdateContentsVisibility(int i_chapterIndex, bool i_isVisibility);

		/// <summary>
		/// ページ番号から、ページ専用の可変情報を返却する
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <returns>可変情報</returns>
		IList<string> GetVariableField(int i_pageIndex);

		/// <summary>
		/// ページ専用の可変情報のクリア
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		void ClearVariableField(int i_pageIndex);

		/// <summary>
		/// ページ専用の可変情報の更新
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <param name="i_variableFields">可変情報</param>
		void UpdateVariableField(int i_pageIndex, IList<string> i_variableFields);

		/// <summary>
		/// ロードした文書に、存在しているページ専用可変フィールドが、存在するかを判定する
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <returns>true:存在する</returns>
		bool IsExistVariableField(int i_pageIndex);

		/// <summary>
		/// 指定位置からの、可変フィールドを、コピーして保持する
		/// </summary>
		/// <param name="i_kind">情報取得種別</param>
		/// <param name="i_compositionIndexList">章、もしくは、ページ位置の章Index</param>
		void CopyVariableFields(DtCompositionKind i_kind, IList<int> i_compositionIndexList);

		/// <summary>
		/// 個別設定をクリアする
		/// </summary>
		void ClearIndividualSettings();

		/// <summary>
		/// 章、ページ構成を初期化する
		/// </summary>
		void InitializeDocumentComposition();

		/// <summary>
		/// Serializeする
		/// </summary>
		/// <param name="i_documentCompositionFilePath">シリアライズ先のパスを格納するファイルパス。</param>
		void Serialize(string i_documentCompositionFilePath);
	}
}
