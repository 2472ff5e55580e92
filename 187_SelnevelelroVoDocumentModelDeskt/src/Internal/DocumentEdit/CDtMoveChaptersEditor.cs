/*
 * Moves one or more chapters, together with their pages, to a new chapter position in both the PDF
 * and the document model. The constructor range-checks and copies the source indexes, and
 * InitializeEdit sorts them. EditPdf moves the chapters' pages through PdfEditIF and records their
 * old and new page indexes. EditDocument copies, deletes and reinserts the chapters while
 * recording the deleted and destination chapter indexes. GetChangeEventArgs and
 * CreateUndoRedoCommand pair the sorted source list with those results by position, so they need
 * EditPdf and EditDocument to have run first, and RestoreException uses whichever lists were
 * filled to reverse a move that failed part-way.
 */
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// 章移動用のエディットクラス
    /// </summary>
    internal class CDtMoveChaptersEditor : CDtEditor
    {
        #region メンバ変数

        /// <summary>
        /// ログのクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtMoveChaptersEditor";

        /// <summary>
        /// 移動先の章位置
        /// </summary>
        private int m_toChapterIndex;

        /// <summary>
        /// 移動元の章位置
        /// </summary>
        private System.Collections.Generic.List<int> m_sourceChapterIndexList;

        /// <summary>
        /// 移動元のページの位置
        /// </summary>
        private System.Collections.Generic.List<int> m_sourcePageIndexList;

        /// <summary>
        /// 移動先の章位置(結果)
        /// </summary>
        private System.Collections.Generic.List<int> m_destinationChapterIndexList;

        /// <summary>
        /// 移動先のページの位置(結果)
        /// </summary>
        private System.Collections.Generic.List<int> m_destinationPageIndexList;

        /// <summary>
        /// 移動前の章の変更前情報
        /// </summary>
        private System.Collections.Generic.List<CDtChapterComposition> m_sourceChapterList;

        /// <summary>
        /// 移動で削除された章の情報
        /// </summary>
        private System.Collections.Generic.List<int> m_deletedChapterIndexList;
        #endregion


        #region コンストラクタ

        /// <summary>
        /// コンストラクタ(デフォルト引数なし用)
        /// </summary>
        private CDtMoveChaptersEditor()
        {
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_sourceChapterIndexList">移動元位置</param>
        /// <param name="i_toChapterIndex">移動先位置</param>
        /// <param name="i_documentDataAccessObject">ドキュメントデータアクセスクラス</param>
        /// <param name="i_pdfEditIF">PDF編集IF</param>
        internal CDtMoveChaptersEditor( System.Collections.Generic.IList<int> i_sourceChapterIndexList, int i_toChapterIndex, IDtDocumentDataAccessObject i_documentDataAccessObject, PDFModel.CDtPdfPageEditIF i_pdfEditIF )
            : base( i_documentDataAccessObject, i_pdfEditIF )
        {
            // The finally block logs the end of the constructor even when a range check below
            // throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtMoveChaptersEditor.CDtMovePagesEditor", "Argument1 = {0} : Argument2 = {1}", i_sourceChapterIndexList, i_toChapterIndex );

                if ( null == i_sourceChapterIndexList )
                {
                    throw new System.ArgumentNullException( "i_sourceChapterIndexList" );
                }

                //移動元位置の範囲チェック
                int chapterCount = this.DocumentDataAccessObject.GetChapterCount();
                // Each source index must name an existing chapter, from 0 to the chapter count
                // minus one. An empty list passes this check.
                foreach ( int sourceChapterIndex in i_sourceChapterIndexList )
                {
                    if ( (0 > sourceChapterIndex) ||
                         (chapterCount <= sourceChapterIndex) )
                    {
                        throw new System.ArgumentOutOfRangeException( "i_sourceChapterIndexList" );
                    }
                }

                //移動先位置の範囲チェック
                if ( (0 > i_toChapterIndex) ||
                     (chapterCount < i_toChapterIndex) )
                {
                    // The destination may equal the chapter count, which means after the last
                    // chapter. With 5 chapters, 5 is accepted and 6 throws.
                    throw new System.ArgumentOutOfRangeException( "i_toChapterIndex" );
                }

                //移動元位置のリスト（コピー）を作成
                this.m_sourceChapterIndexList = new System.Collections.Generic.List<int>(i_sourceChapterIndexList);
                
                //移動先位置を設定
                this.m_toChapterIndex = i_toChapterIndex;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtMoveChaptersEditor.CDtMovePagesEditor", null );
            }
        }
        #endregion


        /// <summary>
        /// 編集準備処理のメソッド
        /// </summary>
        protected override void InitializeEdit()
        {
            // Sorting in place puts the sources in ascending order, which every later step relies
            // on. Pages are gathered chapter by chapter from the lowest, deletions run from the
            // end of the list, and destination indexes are paired with sources by position.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtMoveChaptersEditor.InitializeEdit", null );

                //移動元位置のリストをソートする
                this.m_sourceChapterIndexList.Sort();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtMoveChaptersEditor.InitializeEdit", null );
            }
        }


        /// <summary>
        /// PDFの編集を行うメソッド
        /// </summary>
        protected override void EditPdf()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtMoveChaptersEditor.EditPdf", null );

                //移動前のページ位置リスト、移動後のページ位置リストを作成
                this.m_sourcePageIndexList      = new System.Collections.Generic.List<int>();
                // Both page lists are rebuilt on every call, and the catch below sets them to null
                // if anything fails.
                this.m_destinationPageIndexList = new System.Collections.Generic.List<int>();

                //中間ドキュメント編集側のページの移動処理を行う
                //引数もしくは意図のない処理等から発生した例外はエディタ外部へ通知する
                
                #region 移動元のページ情報を登録
                foreach ( int sourceChapterIndex in this.m_sourceChapterIndexList )
                {
                    //章に所属するページインデックスリストを取得
                    System.Collections.Generic.IList<int> chapterPageIndexList = this.DocumentDataAccessObject.GetPageIndexListInChapter( sourceChapterIndex );

                    //移動前ページ位置リストに追加
                    this.m_sourcePageIndexList.AddRange( chapterPageIndexList );
                }
                #endregion

                #region 中間ドキュメント編集側の移動処理（移動先のページ位置は最終ページ）
                // If the moved chapters have no pages, MovePages is not called and both lists stay
                // empty. The change event then lists no page moves, and RestoreException does not
                // roll back the PDF.
                if ( 0 < this.m_sourcePageIndexList.Count )
                {
                    //移動先位置を算出する
                    int destinationPageIndex = 0;
                    int movedPageCountBeforeDestination = 0;
                    //移動先の章のページ数分を移動先位置の初期値に加算する
                    for ( int cnt = 0; cnt < this.m_toChapterIndex; ++cnt )
                    {
                        // The destination page index is the number of pages in the chapters before
                        // m_toChapterIndex, counted before any chapter moves, as MovePages takes it.
                        // The pages of moved chapters among them are counted apart, because the
                        // new page indexes leave them out. With chapters of 3, 4 and 2 pages,
                        // m_toChapterIndex 2 and the first chapter moved, it is 7 and the new
                        // indexes are 4 to 6.
                        int chapterPageCount = this.DocumentDataAccessObject.GetPageCountInChapter( cnt );
                        destinationPageIndex = destinationPageIndex + chapterPageCount;
                        if ( this.m_sourceChapterIndexList.Contains( cnt ) )
                        {
                            movedPageCountBeforeDestination = movedPageCountBeforeDestination + chapterPageCount;
                        }
                    }

                    //移動後ページ位置リストを作成
                    for ( int cnt = 0; cnt < this.m_sourcePageIndexList.Count; ++cnt )
                    {
                        // The moved pages get consecutive destination indexes; five pages moved to
                        // 7 from after it get 7 to 11.
                        this.m_destinationPageIndexList.Add( destinationPageIndex - movedPageCountBeforeDestination + cnt );
                    }

                    // MovePages is given the destination as a position counted before the move,
                    // not the first new index stored in the destination list.
                    PdfEditIF.MovePages(this.m_sourcePageIndexList, destinationPageIndex);
                }
                #endregion
            }
            catch ( System.Exception )
            {
                //移動前ページ位置リスト、移動後ページ位置リストをクリアして
                //章移動を保障する
                this.m_sourcePageIndexList = null;
                // Clearing both lists after a failure makes RestoreException skip the PDF
                // rollback. The exception is rethrown unchanged.
                this.m_destinationPageIndexList = null;
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtMoveChaptersEditor.EditPdf", null );
            }
        }


        /// <summary>
        /// ドキュメントの編集を行うメソッド
        /// </summary>
        protected override void EditDocument()
        {
            // Each source chapter is copied before any deletion, so the copies can still be
            // reinserted, or restored by RestoreException, after the chapters leave the document.
            // destinationChapterIndex starts at m_toChapterIndex and drops by one for each source
            // before it. With 5 chapters, sources 1 and 3 and destination 4, it becomes 2: after 3
            // and then 1 are deleted, old chapters 0, 2 and 4 sit at 0, 1 and 2, and the moved
            // chapters go in before old chapter 4, at 2 and 3.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtMoveChaptersEditor.EditDocument", null );

                #region 移動元の章情報を登録
                
                //移動元の章情報リストを作成
                this.m_sourceChapterList = new System.Collections.Generic.List<CDtChapterComposition>();

                //移動先の章位置初期値を算出するのに使用
                int destinationChapterIndex = this.m_toChapterIndex;

                //移動元に移動対象が複数あった場合のために全てを保存しておく
                foreach(int sourceChapterIndex in this.m_sourceChapterIndexList)
                {
                    //移動対象の章情報を取得する
                    //引数もしくは意図のない処理等から発生した例外はエディタ外部へ通知する
                    CDtChapterComposition source = this.DocumentDataAccessObject.GetChapter( sourceChapterIndex );
                    //Undo用にコピーを取得する
                    this.m_sourceChapterList.Add( source.Copy() as CDtChapterComposition );

                    //移動先より手前にある移動元は削除により移動先の章位置がずれるので調整する
                    if ( sourceChapterIndex < this.m_toChapterIndex )
                    {
                        //移動元が削除により一段ずれるのでその分を相殺する
                        --destinationChapterIndex;
                    }
                }
                #endregion

                #region 移動元の章削除
                
                //移動元で削除が発生した章位置のリストを作成
                this.m_deletedChapterIndexList = new System.Collections.Generic.List<int>();

                // Deleting from the highest source index down keeps the lower indexes valid. Each
                // deleted index is put at the front of m_deletedChapterIndexList, so that list
                // stays ascending. If a deletion fails, it holds exactly the tail of the sorted
                // sources already removed; for sources 1, 3 and 5 with a failure on 1, it holds 3
                // and 5.
                for ( int cnt = this.m_sourceChapterIndexList.Count - 1; cnt >= 0; --cnt )
                {
                    //移動元位置が大きい順に章情報を削除する
                    this.DocumentDataAccessObject.DeleteChapter( this.m_sourceChapterIndexList[cnt] );

                    //先頭に削除した章位置を挿入する
                    this.m_deletedChapterIndexList.Insert( 0, this.m_sourceChapterIndexList[cnt] );
                }
                #endregion

                #region 移動先への移動実行
                
                //移動先の章位置リストを作成
                this.m_destinationChapterIndexList = new System.Collections.Generic.List<int>();
                // The copies are inserted in ascending source order at consecutive indexes, so
                // their relative order is kept. Each index is recorded only after its insertion
                // succeeds.
                foreach ( CDtChapterComposition source in this.m_sourceChapterList )
                {
                    //移動先に挿入して章情報を追加する
                    this.DocumentDataAccessObject.InsertChapter( destinationChapterIndex, source );

                    //移動先の章位置リストに追加
                    this.m_destinationChapterIndexList.Add( destinationChapterIndex );

                    //次の挿入がある場合は挿入位置を逐次調整する
                    ++destinationChapterIndex;
                }
                #endregion
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtMoveChaptersEditor.EditDocument", null );
            }
        }


        /// <summary>
        /// Undo/Redo用のコマンド生成メソッド
        /// </summary>
        /// <returns>Undo/Redoのコマンドクラス</returns>
        protected override IDtEditUndoRedoCommand CreateUndoRedoCommand()
        {
            IDtEditUndoRedoCommand result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtMoveChaptersEditor.CreateUndoRedoCommand", null );

                // The command gets the sorted source list and the destination list from
                // EditDocument, paired by position.
                result = new Internal.DocumentEdit.UndoRedo.CDtMoveChaptersUndoRedoCommand( this.m_sourceChapterIndexList, this.m_destinationChapterIndexList, PdfEditIF, this.DocumentDataAccessObject );
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtMoveChaptersEditor.CreateUndoRedoCommand", "Return = {0}", result );
            }

            return result;
        }


        /// <summary>
        /// IWB用の変更イベント引数を生成する
        /// </summary>
        /// <returns>変更イベント引数</returns>
        protected override CDtChangeEventArgs GetChangeEventArgs()
        {
            CDtChangeEventArgs result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtMoveChaptersEditor.GetChangeEventArgs", null );

                CDtChangeIwbEventArgs changeIwbEventArgs = new CDtChangeIwbEventArgs();

                changeIwbEventArgs.ChapterSettingsList = new System.Collections.Generic.List<CDtChapterChangeSettings>();
                // Entry i pairs the i-th sorted source chapter with the i-th destination; in the
                // example above, 1 goes to 2 and 3 goes to 3.
                for ( int cnt = 0; cnt < this.m_sourceChapterIndexList.Count; ++cnt )
                {
                    CDtChapterChangeSettings chapterChangeSettings = new CDtChapterChangeSettings();
                    chapterChangeSettings.Kind            = CDtChapterChangeSettings.DtKind.Move;
                    chapterChangeSettings.OldChapterIndex = this.m_sourceChapterIndexList[cnt];
                    chapterChangeSettings.NewChapterIndex = this.m_destinationChapterIndexList[cnt];
                    changeIwbEventArgs.ChapterSettingsList.Add( chapterChangeSettings );
                }

                changeIwbEventArgs.PageSettingsList = new System.Collections.Generic.List<CDtPageChangeSettings>();
                // The page entries come from the lists EditPdf built; with no pages moved, none
                // are added.
                for ( int cnt = 0; cnt < this.m_sourcePageIndexList.Count; ++cnt )
                {
                    CDtPageChangeSettings pageChangeSettings = new CDtPageChangeSettings();
                    pageChangeSettings.Kind         = CDtPageChangeSettings.DtKind.Move;
                    pageChangeSettings.OldPageIndex = this.m_sourcePageIndexList[cnt];
                    pageChangeSettings.NewPageIndex = this.m_destinationPageIndexList[cnt];
                    changeIwbEventArgs.PageSettingsList.Add( pageChangeSettings );
                }

                result = changeIwbEventArgs;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtMoveChaptersEditor.GetChangeEventArgs", "Return = {0}", result );
            }

            return result;
        }


        /// <summary>
        /// 例外発生時の復帰用のメソッド
        /// </summary>
        public override void RestoreException()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtMoveChaptersEditor.RestoreException", null );

                // The inserted chapters are removed from the highest destination index down, so
                // the lower ones stay in place. A null list means EditDocument failed before any
                // insertion began.
                if ( null != this.m_destinationChapterIndexList )
                {
                    //挿入された新規の章情報を削除する
                    for ( int cnt = this.m_destinationChapterIndexList.Count - 1; cnt >= 0; --cnt )
                    {
                        this.DocumentDataAccessObject.DeleteChapter( this.m_destinationChapterIndexList[cnt] );
                    }
                }

                // The offset skips the copies whose chapters had not yet been deleted. With
                // sources 1, 3 and 5 and only 3 and 5 deleted, the offset is 1, and copies 1 and 2
                // go back to indexes 3 and 5. Reinserting in ascending order restores each chapter
                // at its original index.
                if ( null != this.m_deletedChapterIndexList )
                {
                    //削除された既存の章情報を挿入する
                    int sourceChapterListOffset = this.m_sourceChapterList.Count - this.m_deletedChapterIndexList.Count;
                    for ( int cnt = 0; cnt < this.m_deletedChapterIndexList.Count; ++cnt )
                    {
                        this.DocumentDataAccessObject.InsertChapter( this.m_deletedChapterIndexList[cnt], this.m_sourceChapterList[sourceChapterListOffset + cnt] );
                    }
                }

                // The PDF is rolled back only when EditPdf finished with at least one page moved.
                // After an EditPdf failure the lists are null, so no rollback is made here.
                if ( ( null != this.m_sourcePageIndexList ) && ( 0 < this.m_sourcePageIndexList.Count ) )
                {
                    //PDF編集をロールバックする
                    PdfEditIF.Rollback();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtMoveChaptersEditor.RestoreException", null );
            }
        }
    }
}
