/*
 * Creates or rebuilds a table-of-contents chapter, keeping the PDF pages and the chapter model in
 * step. The constructor checks the target chapter index against any chapter already marked as
 * contents. InitializeEdit must run before the other overrides, because it finds the real contents
 * chapter, saves the old contents information and lays out the new contents. That layout gives the
 * page count and page size that EditPdf and EditDocument use. EditDocument fills the page lists of
 * deleted and inserted pages. CreateUndoRedoCommand, GetChangeEventArgs and RestoreException then
 * read those lists, the saved old information and the applied flag.
 */
#region Includes

using System;
using System.Collections.Generic;
using System.Linq;

using Selnevel.elroVo.DocumentModel.Common;


using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using System.Drawing;

#endregion

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    internal class CDtContentsSettingsEditor : CDtEditor
    {

        #region Fields

        /// <summary>
        /// Index value meaning no chapter is marked as contents; tryGetContentsChapterIndex also
        /// returns it when the search fails.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtContentsSettingsEditor";
        // 目次章が存在しない場合のIndex
        private const int NON_CONTENTS_CHAPTER_INDEX = -1;

        // 挿入先章Index
        // (目次章が存在していない場合、作成先での章Index)
        private int m_chapterIndex;
        // 新しい目次章が追加されるページ数
        private int m_contentsPageCount;
        // 新しい目次情報
        private IDtContentsInformation m_afterContentsInformation;
        // 古い目次情報
        private IDtContentsInformation m_beforeContentsInformation;
        // == CDtIndexDocumentEditor で使用
        // 目次ページサイズ
        private Size m_contentsPageSize = Size.Empty;
        // BljInfoの取得のため
        private CDtBinderAccessor m_binderAccessor;
        // 目次作成が行われたかどうか
        private bool m_applyContentsSettings;
        // == CDtIndexDocumentEditor で使用
        // 既存の目次章 -> m_chapterIndexの章へ移動されたページと章情報
        // 厳密にはUndoRedoColを生成する時にのみ初期化される
        private List<CDtIndexPagePair> m_deletePageList;
        // m_chapterIndex -> 目次章'へ移動されたページと章情報
        // 厳密にはUndoRedoColを生成する時にのみ初期化される
        private List<CDtIndexPagePair> m_insertPageList;
        // 目次章が実際どのindexに存在するか.
        private int m_contentsChapterIndex = NON_CONTENTS_CHAPTER_INDEX;

        #endregion


        #region Constructor & Destructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtContentsSettingsEditor()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_chapterIndex">挿入先章Index</param>
        /// <param name="i_contentsInformation">目次章情報</param>
        /// <param name="i_binderAccessor">目次作成メソッドを使用するために必要となってくる</param>
        /// <param name="i_documentDataAccessObject">DocumentDataAccessObject</param>
        /// <param name="i_pdfPageEditInterface">PdfPageEditIF</param>
        public CDtContentsSettingsEditor(int i_chapterIndex, IDtContentsInformation i_contentsInformation,
                                            CDtBinderAccessor i_binderAccessor,
                                            IDtDocumentDataAccessObject i_documentDataAccessObject, CDtPdfPageEditIF i_pdfPageEditInterface)
            : base(i_documentDataAccessObject, i_pdfPageEditInterface)
        {
            // The finally block makes sure the end log entry is written even when an argument
            // check throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsSettingsEditor.CDtContensSettingsEditor",
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                                                        i_chapterIndex, i_contentsInformation, "CDtBinderAccessor", "IDtDocumentDataAccessObject", "CDtPdfPageEditIF");

                // The contents information becomes m_afterContentsInformation, which later
                // supplies the chapter title and is cached and applied, so null is refused here.
                if (i_contentsInformation == null)
                {
                    // ArgumentNullException[i_contentsInformation]
                    throw new ArgumentNullException("i_contentsInformation");
                }

                if (i_binderAccessor == null)
                {
                    // ArgumentNullException[i_binderAccessor]
                    throw new ArgumentNullException("i_binderAccessor");
                }

                // The base constructor has already set DocumentDataAccessObject, so the document's
                // chapters can be searched here.
                int contentsChapterIndex = NON_CONTENTS_CHAPTER_INDEX;
                if (!tryGetContentsChapterIndex(out contentsChapterIndex))
                {
                    // With no contents chapter, the index is a place to insert a new chapter, so
                    // it may equal the chapter count to append at the end. For example, with 3
                    // chapters the values 0 to 3 pass.
                    int chapterCount = this.DocumentDataAccessObject.GetChapterCount();
                    // 目次章が存在しない時のiChapterIndexは0以上章数以下
                    if (i_chapterIndex < 0 || i_chapterIndex > chapterCount)
                    {
                        // ArgumentOutOfRangeException[i_chapterIndex]
                        throw new ArgumentOutOfRangeException("i_chapterIndex");
                    }
                }
                else
                {
                    // 目次章が存在する時は、目次章のIndexである
                    if (i_chapterIndex != contentsChapterIndex)
                    {
                        // ArgumentException[i_chapterIndex]
                        throw new ArgumentException("目次章のIndexを指定してください", "i_chapterIndex");
                    }
                }


                // Only reached once every check has passed, so a rejected call leaves no state
                // behind.
                this.m_chapterIndex = i_chapterIndex;
                this.m_afterContentsInformation = i_contentsInformation;
                this.m_binderAccessor = i_binderAccessor;

                // Reset here because InitializeEdit searches for the contents chapter again just
                // before editing.
                this.m_contentsChapterIndex = NON_CONTENTS_CHAPTER_INDEX;
                // Both lists start empty so RestoreException can read their Count even if
                // EditDocument never assigned them.
                this.m_deletePageList = new List<CDtIndexPagePair>();
                this.m_insertPageList = new List<CDtIndexPagePair>();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsSettingsEditor.CDtContensSettingsEditor");
            }
        }
        #endregion

        #region Override Methods

        #region EditSequenceMethods

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void InitializeEdit()
        {
            try
            {
                // The search below writes straight into the field that every later step uses to
                // choose between creating and rebuilding.
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsSettingsEditor.InitializeEdit");
				

                // 目次章作成済みかどうか
                if (!this.tryGetContentsChapterIndex(out m_contentsChapterIndex))
                {
                    // Repeats the reset that tryGetContentsChapterIndex already makes on failure.
                    this.m_contentsChapterIndex = NON_CONTENTS_CHAPTER_INDEX;
                }



                // 古い目次情報を退避する
                this.m_beforeContentsInformation = this.m_binderAccessor.GetContentsInformation().Clone();

                // 新しい目次情報をキャッシュしておき
                this.m_binderAccessor.CacheContentsInformation(this.m_afterContentsInformation);


                //目次のページ数を取得
                this.m_contentsPageCount = this.m_binderAccessor.LayoutContents();

                //目次のPDFをLayoutした際の大きさを取得
                this.m_contentsPageSize = this.m_binderAccessor.GetContentsPaperSize();
            }
            finally
            {
                // Logged in finally so every exit path, including a failed layout, closes the log
                // entry.
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsSettingsEditor.InitializeEdit");
            }
        }

        /// <summary>
        /// PDFを編集する
        /// </summary>
        protected override void EditPdf()
        {
            try
            {
                // The page size from InitializeEdit holds fixed-point values and is converted to
                // double for the PDF interface.
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsSettingsEditor.EditPdf");
				

                // サイズをDoubleに
                double width = CIwTypeConverter.FixedToDouble(this.m_contentsPageSize.Width);
                double height = CIwTypeConverter.FixedToDouble(this.m_contentsPageSize.Height);


                // No contents chapter existed before the edit, so blank pages are added where the
                // new chapter will be inserted.
                if (this.m_contentsChapterIndex == NON_CONTENTS_CHAPTER_INDEX)
                {
                    //目次章が存在しない場合は、空白PDFを挿入する

                    //目次章を挿入する場所を計算
                    int pageIndex = 0;
                    // Despite its name, this holds the last valid chapter index (count minus 1),
                    // not the count.
                    int chapterCount = this.DocumentDataAccessObject.GetChapterCount() - 1;
                    // Chapter 0 means the new pages go before all existing pages.
                    if (this.m_chapterIndex == 0)
                    {
                        // 先頭が指定されたら0ページめから挿入する
                        pageIndex = 0;
                    }
                    else if (chapterCount < this.m_chapterIndex)
                    {
                        // 余白変更に伴い、新規目次にブランク挿入を行う場合、
                        // ChapterCount  ==  m_chapterIndex が成立する。
                        // このとき、DocumentDataAccessObject.GetPageCountInChapterがArgumentOutOfRangeExceptionを投げるので
                        // 全体ページ数を取得し、その箇所に挿入する
                        pageIndex = this.DocumentDataAccessObject.GetTotalPageCount();
                    }
                    else
                    {
                        // 目次章が作成された章のページIndexの計算
                        for (int chapter = 0; chapter < this.m_chapterIndex; ++chapter)
                        {
                            // Sums the pages of every chapter before the target. For example,
                            // target 2 with chapters of 4 and 3 pages gives page index 7.
                            pageIndex = pageIndex + this.DocumentDataAccessObject.GetPageCountInChapter(chapter);
                        }
                    }

                    // Inserts m_contentsPageCount blank pages at the computed index, sized to the
                    // laid-out contents page.
                    this.PdfEditIF.InsertBlankPages(pageIndex, this.m_contentsPageCount, width, height);
                }
                else
                {
                    // 目次章が存在する場合は、目次章にあるページを目次作成ページのサイズに変更して置き換える

                    // 編集対象ページIndexを作成
                    List<int> targetPageIndexList = new List<int>();
                    // Collects the consecutive document page indices of the existing contents
                    // chapter. A chapter whose first page is 5 and which has 3 pages gives 5, 6
                    // and 7; an empty chapter gives an empty list.
                    int pageCount = this.DocumentDataAccessObject.GetChapter(this.m_contentsChapterIndex).GetPageCount();
                    if (0 < pageCount)
                    {
                        int firstpageIndex = this.DocumentDataAccessObject.GetFirstPageIndexInChapter(this.m_contentsChapterIndex);
                        for (int page = 0; page < pageCount; ++page)
                        {
                            targetPageIndexList.Add(firstpageIndex + page);
                        }
                    }

                    // いわゆる目次ページを作成する
                    this.PdfEditIF.UpdatePagesForContents(targetPageIndexList, this.m_contentsPageCount, width, height);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsSettingsEditor.EditPdf");
            }
        }

        /// <summary>
        /// ドキュメントを編集する
        /// </summary>
        protected override void EditDocument()
        {
            try
            {
                // EditDocument's steps must follow the creating-or-rebuilding choice made in
                // InitializeEdit so that the document matches what EditPdf did.
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsSettingsEditor.EditDocument");
				

                // For a new chapter the order matters: the chapter is inserted first, then marked
                // as contents, then its visibility is set, all at m_chapterIndex.
                if (this.m_contentsChapterIndex == NON_CONTENTS_CHAPTER_INDEX)
                {
                    // 新規章を挿入する
                    this.DocumentDataAccessObject.InsertNewChapter(this.m_chapterIndex, this.m_afterContentsInformation.Title);

                    // 新規章に目次章属性を指定する
                    this.DocumentDataAccessObject.UpdateContentsType(this.m_chapterIndex, true);

                    // このタイミングで更新してもDocumentDataAccessObjectが持つBljInfoが初期化されたものではないので、
                    // 次回目次作成時は同じようにBljInfoから構造情報を取得し情報を付け足してくる.
                    // 確定目錄がない状態ではSetPageCountしても構造情報は流失してなくなってしまう.
                    // 親子付けに関しては、後に実施するUpdateContentsVisibilityで更新する予定である.

                    // 構造情報ありに設定する
                    this.DocumentDataAccessObject.UpdateContentsVisibility(this.m_chapterIndex, false);
                }
                else
                {
                    // 既存章の目次ページを削除する
                    this.m_deletePageList = UndoRedo.CDtUpdateContentsUndoRedoCommand.DeleteContentsPage
                                                (this.m_chapterIndex, this.DocumentDataAccessObject);
                }

                // 操作対象章に目次ページを挿入する
                this.m_insertPageList = UndoRedo.CDtUpdateContentsUndoRedoCommand.InsertContentsPage(this.m_chapterIndex,
                                                                                this.m_contentsPageCount,
                                                                                null, this.m_deletePageList,
                                                                                this.DocumentDataAccessObject, this.PdfEditIF);

                // 目次を生成
                // 章や目次の指定した内容をのBljInfoに適用する
                this.m_binderAccessor.ApplyContentsSettings();
                // Set only after ApplyContentsSettings returns, so RestoreException re-applies
                // settings only when they were actually applied.
                this.m_applyContentsSettings = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsSettingsEditor.EditDocument");
            }
        }

        /// <summary>
        /// UndoRedoの生成
        /// </summary>
        /// <returns>生成したUndoRedo</returns>
        protected override Common.UndoRedo.IDtEditUndoRedoCommand CreateUndoRedoCommand()
        {
            // Stays null if construction throws, and that null value is what the finally block
            // logs.
            Common.UndoRedo.IDtEditUndoRedoCommand undoRedoCommand = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsSettingsEditor.CreateUndoRedoCommand");
				
                bool isCreateContents = false;

                // A contents chapter absent before the edit means this edit created it, and the
                // undo command is told so.
                if (this.m_contentsChapterIndex == NON_CONTENTS_CHAPTER_INDEX)
                {
                    //m_deletePageListは常に0

                    // 目次章は新規に作成されるため
                    isCreateContents = true;
                }

                // The command receives both the new and the saved old contents information plus
                // both page lists, so it can move between the two states.
                undoRedoCommand = new UndoRedo.CDtUpdateContentsUndoRedoCommand(this.m_chapterIndex,
                                                                        isCreateContents,
                                                                        this.m_afterContentsInformation,
                                                                        this.m_beforeContentsInformation,
                                                                        this.m_insertPageList, this.m_deletePageList,
                                                                        this.m_binderAccessor,
                                                                        this.PdfEditIF, this.DocumentDataAccessObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsSettingsEditor.CreateUndoRedoCommand", "Return = {0}", undoRedoCommand);
            }
            return undoRedoCommand;
        }

        /// <summary>
        /// 変更イベント引数の取得
        /// </summary>
        /// <returns>生成した変更のイベント引数</returns>
        protected override CDtChangeEventArgs GetChangeEventArgs()
        {
            CDtChangeIwbEventArgs changeEventArgs = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsSettingsEditor.GetChangeEventArgs");

                // After a creating edit, the new chapter is searched for again so that the
                // reported page indices are its current ones.
                if (this.m_contentsChapterIndex == NON_CONTENTS_CHAPTER_INDEX)
                {
                    int contentsChapterIndex = NON_CONTENTS_CHAPTER_INDEX;
                    if (this.tryGetContentsChapterIndex(out contentsChapterIndex))
                    {
                        // 目次章のページIndexを取得する
                        IList<int> pageIndexList = this.DocumentDataAccessObject.GetPageIndexListInChapter(contentsChapterIndex);

                        // 章および目次の変更を行う
                        changeEventArgs = UndoRedo.CDtUpdateContentsUndoRedoCommand.CreateContentsChangedEventArgs(CDtChapterChangeSettings.DtKind.Add,
                                                                                                        this.m_chapterIndex,
                                                                                                        CDtPageChangeSettings.DtKind.Add,
                                                                                                        pageIndexList);
                    }
                    else
                    {
                        // Reached when EditDocument did not leave any chapter marked as contents.
                        throw new InvalidOperationException("目次章が作成されていません.");
                    }
                }
                else
                {
                    // 目次を再作成した場合

                    // 章の変更は発生しない
                    changeEventArgs = UndoRedo.CDtUpdateContentsUndoRedoCommand.UpdateContentsChangedEventArgs(this.m_deletePageList, this.m_insertPageList);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsSettingsEditor.GetChangeEventArgs", "Return = {0}", changeEventArgs);
            }
            return changeEventArgs;
        }

        /// <summary>
        /// 編集中に例外が発生した場合に元に戻す
        /// </summary>
        public override void RestoreException()
        {
            try
            {
                // Each step checks its own evidence (edit state flag, list counts, saved
                // information, applied flag), so a failure at any stage undoes only what was done.
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsSettingsEditor.RestoreException");
				

                // PDFを編集していたら元に戻す
                if (this.EditState.HasFlag(DtEditState.EditedPdf))
                {
                    // Rolls back the PDF only when the base edit state records that the PDF was
                    // edited.
                    this.PdfEditIF.Rollback();
                }

                // ドキュメント
                // ページを挿入しているなら、ドキュメント内の該当章に対して、RemoveAtPageを行う
                if (0 < this.m_insertPageList.Count)
                {
                    CDtChapterComposition sameChapter = this.DocumentDataAccessObject.GetChapter(this.m_chapterIndex);
                    // Every page of the target chapter is removed, walking from the last page to
                    // the first so the remaining indices stay valid.
                    for (int page = sameChapter.GetPageCount() - 1; 0 <= page; --page)
                    {
                        sameChapter.RemoveAtPage(page);
                    }
                }

                // ページを削除しているなら、ドキュメント内の該当章に対して、InsertPageを行う
                if (0 < this.m_deletePageList.Count)
                {
                    // The deleted pages are sorted with CDtIndexPagePair.Compare and then appended
                    // in that order after the chapter's current last page.
                    this.m_deletePageList.Sort(CDtIndexPagePair.Compare);
                    CDtChapterComposition sameChapter = this.DocumentDataAccessObject.GetChapter(this.m_chapterIndex);
                    int insertPageIndex = sameChapter.GetPageCount();
                    foreach (CDtIndexPagePair indexPagePair in this.m_deletePageList)
                    {
                        // 挿入する時はcloneしとかないと基本時実際にページが挿入された時に焦げ付く.
                        sameChapter.InsertPage(insertPageIndex, indexPagePair.PageComposition.Copy());
                        ++insertPageIndex;
                    }
                }


                // 目次章を作成していたら元に戻す
                if (this.m_contentsChapterIndex == NON_CONTENTS_CHAPTER_INDEX)
                {
                    int contentsChapterIndex = NON_CONTENTS_CHAPTER_INDEX;
                    if (this.tryGetContentsChapterIndex(out contentsChapterIndex))
                    {
                        this.DocumentDataAccessObject.DeleteChapter(contentsChapterIndex);
                    }
                }


                // 目次情報をキャッシュしていたら戻しておく
                if (this.m_beforeContentsInformation != null)
                {
                    // Caches the saved old information again, so the re-apply below uses the old
                    // settings.
                    this.m_binderAccessor.CacheContentsInformation(this.m_beforeContentsInformation);
                }


                // 目次作成が行われていたら戻しておく
                if (this.m_applyContentsSettings)
                {
                    // Applies the settings again only if EditDocument got as far as applying them.
                    this.m_binderAccessor.ApplyContentsSettings();
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsSettingsEditor.RestoreException");
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// 目次章が作成されているか
        /// </summary>
        /// <param name="o_contentsChpaterIndex"></param>
        /// <returns></returns>
        private bool tryGetContentsChapterIndex(out int o_contentsChpaterIndex)
        {
            // The out value is set to the no-contents value before the search, so callers get it
            // whenever no chapter matches.
            bool result = false;
            o_contentsChpaterIndex = NON_CONTENTS_CHAPTER_INDEX;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtContentsSettingsEditor.tryGetContentsChapterIndex");
				

                int chapterCount = this.DocumentDataAccessObject.GetChapterCount();
                // Scans chapters in order and stops at the first one marked as contents. A
                // document with no chapters returns false.
                for (int chapterIndex = 0; chapterIndex < chapterCount; ++chapterIndex)
                {
                    if (this.DocumentDataAccessObject.IsContentsChapter(chapterIndex))
                    {
                        o_contentsChpaterIndex = chapterIndex;
                        result = true;
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtContentsSettingsEditor.tryGetContentsChapterIndex", "Return = {0} : Result1 = {1}", result, o_contentsChpaterIndex);
            }
            return result;
        }

    }

}
