using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections.ObjectModel;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using System.Drawing;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// Iバインダ- ドキュメントアクセスインターフェイスクラスを表現する。
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IDtBinderDocument
    {
        /// <summary>
        /// Iバインダー インターフェースGetterの取得
        /// </summary>
        /// <returns>Iバインダー インターフェースGetter</returns>
        IDtBinderInterfaceGetter GetBinderInterfaceCoreGetter();

        /// <summary>
        /// Iバインダー 拡張データアクセスオブジェクトGetterの取得
        /// </summary>
        /// <returns>Iバインダー 拡張データアクセスオブジェクトGetter</returns>
        IDtExtraDataAccessObjectGetter GetExtraDataAccessObjectGetter();

        /// <summary>
        /// 章のデフォルト名
        /// </summary>
        string DefaultChapterName { get; set; }
        /// <summary>
        /// Bファイルとの依存性を解消する
        /// </summary>
        /// <returns>処理結果（true：変更ありで終了、false：変更なしで終了</returns>
        bool PrepareBinderFile();

        /// <summary>
        /// ページを移動処理
        /// </summary>
        /// <param name="i_sourcePageIndexList">移動元ページインデックスの一覧</param>
        /// <param name="i_toPagePosition">移動先位置</param>
        /// <param name="o_changeResultSet">変更結果</param>
        void MovePages(IList<int> i_sourcePageIndexList, CDtCompositionPlace i_toPagePosition,
                               out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// ページを複写処理
        /// </summary>
        /// <param name="i_sourcePageIndexList">複写元ページインデックスの一覧</param>
        /// <param name="i_toPagePosition">複写先位置</param>
        /// <param name="o_changeResultSet">変更結果</param>
        void ClonePages(IList<int> i_sourcePageIndexList, CDtCompositionPlace i_toPagePosition,
                                out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// 白紙ページ挿入
        /// </summary>
        /// <param name="i_toPagePosition">挿入先</param>
        /// <param name="i_pageWidth">挿入白紙ページの幅</param>
        /// <param name="i_pageHeight">挿入白紙ページの高さ</param>
        /// <param name="o_changeResultSet">変更結果</param>
        void InsertBlankPage(CDtCompositionPlace i_toPagePosition, double i_pageWidth,
                                     double i_pageHeight, out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// ページの分割。
        /// </summary>
        /// <param name="i_dividePageIndexList">分割前ページインデックスの一覧</param>
        /// <param name="o_changeResultSet">変更結果</param>
        /// <remarks>
        /// <para>ブロックをちぎって新しいブロックを作る。</para>
        /// <para>分割ページインデックスの一覧はＤＢレコードのインデックス順に並んていなければならない。
        /// </para>
        /// </remarks>
        void DividePages(IList<int> i_dividePageIndexList, out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// 章が編集可能かを取得する
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章編集可能</returns>
        DtChapterPossibleEdit GetChapterPossibleEdit(int i_chapterIndex);

        /// <summary>
        /// オブジェクトレイアウト合成を行いページを再作成する。
        /// オブジェクトレイアウトは章.ブロックに配置されたページのみ有効。
        /// </summary>
        /// <param name="i_mergeObjectLayoutInfo">合成情報</param>
        /// <param name="i_cancellationToken">キャンセルトークン</param>
        /// <param name="o_changeResultSet">変更結果</param>
        void MergeObjectLayout(CDtMergeObjectLayoutInfo i_mergeObjectLayoutInfo, CancellationToken i_cancellationToken,
                                       out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// 指定するページインデックスのページは目次かを取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>目次なら true</returns>
        bool IsContentsPage(int i_pageIndex);

        /// <summary>
        /// 指定するページインデックスのページ位置を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>ページ位置</returns>
        CDtCompositionPlace GetPositionFromPageIndex(int i_pageIndex);

        /// <summary>
        /// 目次か
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>目次ならtrue</returns>
        bool IsContentsChapter(int i_chapterIndex);

        /// <summary>
        /// 章の個数を取得する
        /// </summary>
        /// <returns>章の個数</returns>
        int GetChapterCount();

        /// <summary>
        /// 章内ページ数を取得する
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章内ページ数</returns>
        int GetChapterPageCount(int i_chapterIndex);

        /// <summary>
        /// 章名を取得する
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章名</returns>
        string GetChapterName(int i_chapterIndex);

        /// <summary>
        /// 章名を設定する
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_newChapterName">設定する章名</param>
        void SetChapterName(int i_chapterIndex, string i_newChapterName);

        /// <summary>
        /// 章のインポートのための章削除。
        /// 変更結果を作らず、空章を削除しない。
        /// </summary>
        /// <param name="i_deleteChapterIndexList">削除する章インデックスの一覧</param>
        void DeleteChaptersForImport(IList<int> i_deleteChapterIndexList);

        /// <summary>
        /// 章移動を行う。
        /// </summary>
        /// <param name="i_sourceChapterIndexList">移動する章インデックスの一覧</param>
        /// <param name="i_toChapterIndex">移動先前章インデックス</param>
        /// <param name="o_changeResultSet">変更結果</param>
        /// <remarks>
        /// <para>ドキュメント内での章の並びを変更する</para>
        /// </remarks>
        void MoveChapters(IList<int> i_sourceChapterIndexList, int i_toChapterIndex,
                                  out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// 章複写を行う。
        /// </summary>
        /// <param name="i_sourceChapterIndexList">複写元章インデックスの一覧</param>
        /// <param name="i_toChapterIndex">複写先前章インデックス</param>
        /// <param name="o_changeResultSet">変更結果</param>
        /// <remarks>
        /// <para>ドキュメント内での章の並びを変更する</para>
        /// </remarks>
        void CloneChapters(IList<int> i_sourceChapterIndexList, int i_toChapterIndex,
                                   out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// 新規章挿入処理
        /// </summary>
        /// <param name="i_toChapterIndex">挿入先前章インデックス</param>
        /// <param name="o_changeResultSet">変更結果</param>
        void InsertNewChapter(int i_toChapterIndex, string i_chapterName, out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// 指定したページとして新しい章に分割
        /// </summary>
        /// <param name="i_pageIndex">分割に使用するまえのページ</param>
        /// <param name="o_changeResultSet">変更結果</param>
        void DivideChapter(int i_pageIndex, string i_chapterName, out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// 目次情報を更新する。
        /// </summary>
        /// <param name="i_chapterIndex">目次を生成する章インデックス</param>
        /// <param name="i_contentsInformation">目次情報</param>
        /// <param name="i_drawCharactersResultCallback">目次生成時の文字描画の結果のコールバック</param>
        /// <param name="o_changeResultSet">変更結果</param>
        void UpdateContents(int i_chapterIndex, IDtContentsInformation i_contentsInformation,
            Action<bool> i_drawCharactersResultCallback, out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// Undoドキュメントを行う。
        /// </summary>
        /// <param name="o_changeResultSet">変更結果</param>
        void UndoDocument(out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// Redoドキュメントを行う。
        /// </summary>
        /// <param name="o_changeResultSet">変更結果</param>
        void RedoDocument(out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// 章名の最大長を取得する
        /// </summary>
        /// <returns>章名の最大長</returns>
        int GetMaxChapterNameLength();

        /// <summary>
        /// 出力用ドキュメントの出力用紙（画像データファイル）の数
        /// </summary>
        /// <returns></returns>
        int GetOutputPaperCount();

        /// <summary>
        /// ドキュメント内のアウトプットテーブルのIDリスト
        /// </summary>
        /// <returns></returns>
        ReadOnlyCollection<int> GetDocumentOutputPaperIDList();

        /// <summary>
        /// 章内最初のページインデックスを取得する
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章内最初のページインデックス</returns>
        int GetFirstPageIndexInChapter(int i_chapterIndex);

        /// <summary>
        /// 章内のページインデックスリストを取得する
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章内のページインデックスリスト</returns>
        IList<int> GetPageIndexListInChapter(int i_chapterIndex);

        /// <summary>
        /// 章を挿入する。
        /// </summary>
        /// <param name="i_toChapterIndex">挿入先前章インデックス</param>
        void InsertNewChapterForImport(int i_toChapterIndex, string i_chapterName);

        /// <summary>
        /// インポート画像サイズを取得する
        /// </summary>
        /// <param name="i_defaultImportImageSize">既定のインポート画像サイズ</param>
        /// <returns>インポート画像サイズ</returns>
        Size GetImportImageSize(Size i_defaultImportImageSize);

        /// <summary>
        /// Starts an import into the chapter at i_insertChapterIndex. The handlers passed here
        /// receive view updates, import completion, and exceptions raised while the view is being
        /// updated.
        /// </summary>
        CDtImportOptionSetting PrepareImport(
            int i_insertChapterIndex, bool i_isStopNotify,
            ImportUpdateViewCallback i_updateViewCallback,
            EventHandler i_updateImportCompletedEventHandler,
            EventHandler<CDtOccurredExceptionEventArgs> i_viewUpdaterExceptionEventHandler);
        /// <summary>
        /// Ends an import begun by PrepareImport; i_success reports whether it succeeded. Unlike
        /// the editing methods, it returns its change as change event args rather than a change
        /// result set.
        /// </summary>
        void ClearupImport(bool i_success, out CDtChangeEventArgs o_args);
        /// <summary>
        /// Takes one import file per call and returns a CDtImportFile. i_isGroupStart marks the
        /// first file of a group, and i_isForPrint marks an import made for printing.
        /// </summary>
        CDtImportFile Import(CDtImportFile i_importFile, string i_fileTemporaryFolder, bool i_isGroupStart, bool i_isForPrint);
        /// <summary>
        /// i_data is untyped, so what it holds depends on i_notify.
        /// </summary>
        void SetImportProcessNotify(DtImportProcessNotify i_notify, object i_data);
        /// <summary>
        /// Unlike InsertBlankPage, this addresses the page by chapter and page index rather than a
        /// CDtCompositionPlace. It takes integer width and height and returns no change result set,
        /// like the other import-time methods.
        /// </summary>
        void InsertNoDocumentPage(
            int i_chapterIndex, int i_pageIndex,
            int i_pageNo, int i_pageWidth, int i_pageHeight);
        /// <summary>
        /// Called when the view has finished updating during a background import.
        /// </summary>
        void NotifyViewUpdateCompletedForBackgroundImport();
        /// <summary>
        /// Unlike SetChapterName, this reports the rename through o_changeResultSet.
        /// </summary>
        void RenameChapter(int i_chapterIndex, string i_chapterName,
                                  out CDtChangeResultSet o_changeResultSet);
        /// <summary>
        /// The list is read-only to callers. Entries are exported or removed only through
        /// ExportOriginalDocument and RemoveOriginalDocument, which take an original document by
        /// its string.
        /// </summary>
        ReadOnlyCollection<string> GetOriginalDocumentList();
        void ExportOriginalDocument(string i_exportPath, string i_originalDocument);
        void RemoveOriginalDocument(string i_originalDocument);
        /// <summary>
        /// i_kind says what the indexes in i_compositionIndexList refer to. ImportPortionDocument
        /// reads such a directory back in at i_toPlace.
        /// </summary>
        void ExportPortionDocument(string i_directory, DtCompositionKind i_kind, IList<int> i_compositionIndexList);
        void ImportPortionDocument(string i_directory, CDtCompositionPlace i_toPlace,
                                           out CDtChangeResultSet o_changeResultSet);

        /// <summary>
        /// Editing counterpart of DeleteChaptersForImport. That method makes no change result and
        /// keeps empty chapters, while this one reports the change through o_changeResultSet.
        /// </summary>
        void DeleteChapters(IList<int> i_deleteChapterIndexList, out CDtChangeResultSet o_changeResultSet);
    }
}
