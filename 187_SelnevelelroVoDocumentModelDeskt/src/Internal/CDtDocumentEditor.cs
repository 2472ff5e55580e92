/*
 * Applies chapter and page edits to a document whose composition (chapters, pages, paper sizes) is
 * held by a data access object and whose content lives in a PDF model. Most public edit methods
 * build a CDtEditor subclass bound to the data access object and, usually, the PDF page interface,
 * then pass it to editDocument. editDocument runs CDtEditor.TryEdit, attaches page settings
 * captured from the PDF interface's change event, raises ChangeEventHandler and records the edit
 * command in the undo/redo manager. The field m_changeIwbEventArgs carries PDF-side change data
 * from changeEventHandler to the next notification and is cleared after each one. Undo, Redo and
 * RollbackEdit go through the same manager, and Dispose detaches from the PDF interface.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
	/// <summary>
	/// IDtDocumentEditor実装クラス
	/// </summary>
    internal class CDtDocumentEditor : IDisposable
	{
		#region 定数宣言
        private const string LOG_CLASS_NAME = "CDtDocumentEditor";
		#endregion

		#region private変数宣言

        /// <summary>
        /// Dispose済みか
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// PDFModel
        /// </summary>
        private CDtPdfPageEditIF m_pdfEditIF;
        /// <summary>
        /// Block interface taken from the same PDF model as the page interface; among the editors
        /// here, only the object-layout merge editor receives it.
        /// </summary>
        private CDtPdfBlockIF m_pdfBlockIF;

        /// <summary>
        /// データアクセスオブジェクト
        /// </summary>
        private IDtDocumentDataAccessObject m_documentDataAccessObject;

        /// <summary>
        /// Undo/Redo管理
        /// </summary>
        private CDtUndoRedoManager m_documentUndoRedoManager;

        /// <summary>
        /// 変更情報
        /// </summary>
        private CDtChangeIwbEventArgs m_changeIwbEventArgs;

		#endregion

        /// <summary>
        /// 変更通知イベントハンドラ
        /// </summary>
        public event EventHandler<CDtChangeEventArgs> ChangeEventHandler;

        /// <summary>
        /// Private引数なしコンストラクタ
        /// </summary>
        private CDtDocumentEditor()
		{
		}

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_documentDataAccessObject"></param>
        /// <param name="i_pdfModel"></param>
        /// <param name="i_moduleID"></param>
        internal CDtDocumentEditor(IDtDocumentDataAccessObject i_documentDataAccessObject, CDtPDFModel i_pdfModel, string i_moduleID)
        {
            // The try/finally pairs the start and end log entries even when an argument check
            // throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.CDtDocumentEditor",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_documentDataAccessObject, i_pdfModel, i_moduleID);

                // All argument checks run before any field is set or any handler is attached, so a
                // rejected call leaves no subscription on the PDF interface.
                if (i_documentDataAccessObject == null)
                {
                    throw new ArgumentNullException("i_documentDataAccessObject");
                }
                if (i_pdfModel == null)
                {
                    throw new ArgumentNullException("i_pdfModel");
                }
                // An empty module ID is rejected with ArgumentNullException, just like null; the
                // ID is not stored anywhere.
                if (string.IsNullOrEmpty(i_moduleID))
                {
                    throw new ArgumentNullException("i_moduleID");
                }

                m_pdfEditIF = i_pdfModel.GetPdfPageEditIF();
                m_pdfBlockIF = i_pdfModel.GetPdfBlockIF();

                m_disposed = false;

                // This subscription is how PDF-side changes reach m_changeIwbEventArgs or get
                // forwarded directly; Dispose removes it again.
                m_pdfEditIF.ChangeEventHandler += changeEventHandler;
                m_documentDataAccessObject = i_documentDataAccessObject;
                // Each editor owns its own undo/redo manager, which Dispose releases and sets to
                // null.
                m_documentUndoRedoManager = new CDtUndoRedoManager();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.CDtDocumentEditor");
            }
        }

        /// <summary>
        /// データアクセスオブジェクト変更
        /// </summary>
        /// <param name="i_documentDataAccessObject"></param>
        public void ChangeDocumentDataAccessObject(IDtDocumentDataAccessObject i_documentDataAccessObject)
        {
            // A null replacement is rejected before either reference changes, so the editor and
            // its undo/redo manager keep pointing at the same object.
            if (i_documentDataAccessObject == null)
            {
                throw new ArgumentNullException("i_documentDataAccessObject");
            }

            m_documentDataAccessObject = i_documentDataAccessObject;
            // The undo/redo manager is given the same object, so both hold the same data access
            // object after the switch.
            m_documentUndoRedoManager.UpdateDocumentDataAccessObject(i_documentDataAccessObject);
        }

        /// <summary>
        /// Undo/Redo管理に子を追加
        /// </summary>
        /// <param name="i_editUndoRedoManagerChild"></param>
        public void AddUndoRedoManagerChild(IDtEditUndoRedoManagerChild i_editUndoRedoManagerChild)
        {
            // Null children are silently ignored rather than rejected.
            if (i_editUndoRedoManagerChild != null)
            {
                m_documentUndoRedoManager.AddChild(i_editUndoRedoManagerChild);
            }
        }

        /// <summary>
        /// 文書組版情報を初期化
        /// </summary>
        public void InitializeDocumentComposition()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.InitializeDocumentComposition");

                // Rebuilds the composition from the PDF pages outside editDocument, so no undo
                // command is recorded and no change event is raised. Example: a 3-page PDF gives
                // one chapter at index 0 with pages at (0,0), (0,1) and (0,2), each with the paper
                // size from GetPageSizeFixed for that page.
                m_documentDataAccessObject.InitializeDocumentComposition();

                // The first chapter starts with an empty name; SetChapterName accepts a name only
                // while the current name is empty.
                m_documentDataAccessObject.InsertNewChapter(0, string.Empty);
                for (int i = 0, _pageCount = m_pdfEditIF.GetPageCount(); i < _pageCount; ++i)
                {
                    CDtCompositionPlace _pagePosition = new CDtCompositionPlace(0, i);
                    m_documentDataAccessObject.InsertNewPage(_pagePosition);
		    // The paper size is written to the same chapter/page place that was just inserted.
		    CDtCompositionPlace _pagePosition1 = new CDtCompositionPlace(0, i);
		    Size _pageSize = m_pdfEditIF.GetPageSizeFixed(i);
   		    m_documentDataAccessObject.UpdatePaperSize(_pagePosition1,_pageSize);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.InitializeDocumentComposition");
            }
        }

        /// <summary>
        /// 章名称設定
        /// </summary>
        /// <param name="i_chapterIndex"></param>
        /// <param name="i_chapterName"></param>
        public void SetChapterName(int i_chapterIndex, string i_chapterName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.SetChapterName",
                    "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_chapterName);

                // Null and empty names are both rejected with ArgumentNullException.
                if (string.IsNullOrEmpty(i_chapterName))
                {
                    throw new ArgumentNullException("i_chapterName");
                }

                // An index at or beyond the chapter count makes the call a silent no-op.
                if (m_documentDataAccessObject.GetChapterCount() > i_chapterIndex)
                {
                    CDtChapterComposition _chapter = m_documentDataAccessObject.GetChapter(i_chapterIndex);

                    // A chapter's name can be set only once here; later changes go through
                    // RenameChapter, which is undoable.
                    if (!string.IsNullOrEmpty(_chapter.Name))
                    {
                        throw new System.InvalidOperationException("既に章の名称が設定されています");
                    }
                    // The name is set directly on the chapter object, bypassing editDocument, so
                    // no undo command is recorded and no change event is raised.
                    _chapter.Name = string.Copy(i_chapterName);
                }
                
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.SetChapterName");
            }
        }

        /// <summary>
        /// 新規章挿入
        /// </summary>
        /// <param name="i_toChapterIndex"></param>
        public void InsertNewChapter(int i_toChapterIndex, string i_chapterName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.CreateNewChapter",
                    "Argument1 = {0} : Argument2 = {1}", i_toChapterIndex, i_chapterName);

                // This editor is given only the data access object, not the PDF page interface.
                CDtInsertNewChapterEditor _editor = new CDtInsertNewChapterEditor(i_toChapterIndex, i_chapterName, m_documentDataAccessObject);
                editDocument(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.CreateNewChapter");
            }
        }

        /// <summary>
        /// 章を分割
        /// </summary>
        /// <param name="i_pageIndex"></param>
        public void DivideChapter(int i_pageIndex, string i_chapterName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.DivideChapter",
                    "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_chapterName);

                // Like InsertNewChapter, the divide editor is given only the data access object;
                // the page index marks where the split happens.
                CDtDivideChapterEditor _editor = new CDtDivideChapterEditor(i_pageIndex, i_chapterName, m_documentDataAccessObject);
                editDocument(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.DivideChapter");
            }
        }

        /// <summary>
        /// 章削除
        /// </summary>
        /// <param name="i_deleteChapterIndexList"></param>
        public void DeleteChapters(IList<int> i_deleteChapterIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.DeleteChapters",
                    "Argument1 = {0}", i_deleteChapterIndexList);
                
                // Chapter deletion gets both the composition and the PDF page interface, and runs
                // through editDocument, so it is notified and undoable.
                CDtDeleteChaptersEditor _editor
                    = new CDtDeleteChaptersEditor(i_deleteChapterIndexList, m_documentDataAccessObject, m_pdfEditIF);
                editDocument(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.DeleteChapters");
            }
        }
		
	   /// <summary>
	   /// Uses the same delete editor as DeleteChapters but runs it through
	   /// editDocumentWithoutNotifyChange. No ChangeEventHandler event is raised and no undo
	   /// command is recorded.
	   /// </summary>
	   public void DeleteChaptersForImport(IList<int> i_deleteChapterIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.DeleteChaptersForImport",
                    "Argument1 = {0}", i_deleteChapterIndexList);
                
                CDtDeleteChaptersEditor _editor
                    = new CDtDeleteChaptersEditor(i_deleteChapterIndexList, m_documentDataAccessObject, m_pdfEditIF);
                editDocumentWithoutNotifyChange(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.DeleteChaptersForImport");
            }
        }

        /// <summary>
        /// 章移動
        /// </summary>
        /// <param name="i_sourceChapterIndexList"></param>
        /// <param name="i_toChapterIndex"></param>
        public void MoveChapters(IList<int> i_sourceChapterIndexList, int i_toChapterIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.MoveChapters",
                    "Argument1 = {0} : Argument2 = {1}", i_sourceChapterIndexList, i_toChapterIndex);

                // The source chapter list and target index are passed to the editor unchanged; any
                // validation happens inside the editor.
                CDtMoveChaptersEditor _editor
                    = new CDtMoveChaptersEditor(i_sourceChapterIndexList, i_toChapterIndex, m_documentDataAccessObject, m_pdfEditIF);
                editDocument(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.MoveChapters");
            }
        }

        /// <summary>
        /// 章複写
        /// </summary>
        /// <param name="i_sourceChapterIndexList"></param>
        /// <param name="i_toChapterIndex"></param>
        public void CloneChapters(IList<int> i_sourceChapterIndexList, int i_toChapterIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.CloneChapters",
                    "Argument1 = {0} : Argument2 = {1}", i_sourceChapterIndexList, i_toChapterIndex);

                // Same shape as MoveChapters, but built with the clone editor, so the sources stay
                // in place.
                CDtCloneChaptersEditor _editor
                    = new CDtCloneChaptersEditor(i_sourceChapterIndexList, i_toChapterIndex, m_documentDataAccessObject, m_pdfEditIF);
                editDocument(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.CloneChapters");
            }
        }

        /// <summary>
        /// 章複写インポート
        /// </summary>
        /// <param name="i_chapterIndex"></param>
        /// <param name="i_filePath"></param>
        /// <param name="i_chapterList"></param>
        public void InsertCloneChapters(int i_chapterIndex, string i_filePath,
            IList<CDtChapterComposition> i_chapterList, bool i_hasInvalidatedSignatures)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.InsertCloneChapters",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_chapterIndex, i_filePath, i_chapterList, i_hasInvalidatedSignatures);

                // Imports chapters read from another file at a chapter index; the signature flag
                // is handed to the editor unchanged.
                CDtInsertCloneChaptersEditor _editor
                    = new CDtInsertCloneChaptersEditor(i_chapterIndex, i_filePath,
                    i_chapterList, i_hasInvalidatedSignatures, m_documentDataAccessObject, m_pdfEditIF);
                editDocument(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.InsertCloneChapters");
            }
        }

        /// <summary>
        /// ページ入れ替え
        /// </summary>
        /// <param name="i_sourcePageIndexList"></param>
        /// <param name="i_toPagePosition"></param>
        public void MovePages(IList<int> i_sourcePageIndexList, CDtCompositionPlace i_toPagePosition)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.MovePages",
                    "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndexList, i_toPagePosition);

                // The target is a chapter/page place rather than a flat page index.
                CDtMovePagesEditor _editor
                    = new CDtMovePagesEditor(i_sourcePageIndexList, i_toPagePosition, m_documentDataAccessObject, m_pdfEditIF);
                editDocument(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.MovePages");
            }
        }

        /// <summary>
        /// ページ編集<ページ逆順>
        /// </summary>
        public void ReversalPages()
        {
            // The log label is built from the calling method's name with a fixed prefix.
            string _methodName = "CDtDesktopDocumentModel." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(_methodName);

                // Takes no page list; the editor works from the current composition and PDF state
                // alone.
                CDtReversalPagesEditor l_Editor = new CDtReversalPagesEditor(m_documentDataAccessObject, m_pdfEditIF);
                editDocument(l_Editor);

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(_methodName);
            }
        }
        /// <summary>
        /// ページコピー
        /// </summary>
        /// <param name="i_sourcePageIndexList"></param>
        /// <param name="i_toPagePosition"></param>
        public void ClonePages(IList<int> i_sourcePageIndexList, CDtCompositionPlace i_toPagePosition)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.ClonePages",
                    "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndexList, i_toPagePosition);

                // Same arguments as MovePages, but uses the clone editor.
                CDtClonePagesEditor l_Editor = new CDtClonePagesEditor(i_sourcePageIndexList, i_toPagePosition, m_documentDataAccessObject, m_pdfEditIF);
                editDocument(l_Editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.ClonePages");
            }
        }

        /// <summary>
        /// ページ回転
        /// </summary>
        /// <param name="i_rotatePageIndexList"></param>
        /// <param name="i_rotateAngle"></param>
        public void RotatePages(IList<int> i_rotatePageIndexList, DtRotateAngle i_rotateAngle)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.RotatePages",
                    "Argument1 = {0} : Argument2 = {1}", i_rotatePageIndexList, i_rotateAngle);

                // The angle is a DtRotateAngle value and is passed unchanged, with the page list,
                // to the rotate editor.
                CDtRotatePagesEditor l_Editor = new CDtRotatePagesEditor(i_rotatePageIndexList, i_rotateAngle, m_documentDataAccessObject, m_pdfEditIF);
                editDocument(l_Editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.RotatePages");
            }
        }

        /// <summary>
        /// ページ削除
        /// </summary>
        /// <param name="i_deletePageIndexList"></param>
        public void DeletePages(IList<int> i_deletePageIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.DeletePages",
                    "Argument1 = {0}", i_deletePageIndexList);

                // Indexes are passed unchanged; the editor handles their interpretation and
                // ordering.
                CDtDeletePagesEditor l_Editor = new CDtDeletePagesEditor(i_deletePageIndexList, m_documentDataAccessObject, m_pdfEditIF);
                editDocument(l_Editor);

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.DeletePages");
            }
        }

        /// <summary>
        /// 空白紙挿入
        /// </summary>
        /// <param name="i_toPagePosition"></param>
        /// <param name="i_pageWidth"></param>
        /// <param name="i_pageHeight"></param>
        public void InsertBlankPage(CDtCompositionPlace i_toPagePosition, double i_pageWidth, double i_pageHeight)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.InsertBlankPage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_toPagePosition, i_pageWidth, i_pageHeight);

                // Width and height are passed as doubles straight to the editor; no range check is
                // done here.
                CDtInsertBlankPageEditor _editor
                    = new CDtInsertBlankPageEditor(i_toPagePosition, i_pageWidth, i_pageHeight, m_documentDataAccessObject, m_pdfEditIF);
                editDocument(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.InsertBlankPage");
            }
        }

        /// <summary>
        /// ページ分割
        /// </summary>
        /// <param name="i_dividePageIndexList"></param>
        public void DividePages(IList<int> i_dividePageIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.DividePages",
                    "Argument1 = {0}", i_dividePageIndexList);

                // CanDividePages runs the same editor type's static check without editing, so
                // callers can test before calling this.
                CDtDividePagesEditor l_Editor = new CDtDividePagesEditor(i_dividePageIndexList, m_documentDataAccessObject, m_pdfEditIF);
                editDocument(l_Editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.DividePages");
            }
        }

        /// <summary>
        /// 章名編集
        /// </summary>
        /// <param name="i_renameChapterIndex"></param>
        /// <param name="i_newChapterName"></param>
        public void RenameChapter(int i_renameChapterIndex, string i_newChapterName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.RenameChapter",
                    "Argument1 = {0} : Argument2 = {1}", i_renameChapterIndex, i_newChapterName);

                // Unlike SetChapterName, a rename runs through editDocument, so it is notified and
                // can be undone.
                CDtRenameChapterEditor _editor
                    = new CDtRenameChapterEditor(i_renameChapterIndex, i_newChapterName, m_documentDataAccessObject);
                editDocument(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.RenameChapter");
            }
        }

        /// <summary>
        /// 目次更新
        /// </summary>
        /// <param name="i_chapterIndex"></param>
        /// <param name="i_contentsInformation"></param>
        /// <param name="i_binderAccessor"></param>
        public void UpdateContents(int i_chapterIndex, IDtContentsInformation i_contentsInformation, CDtBinderAccessor i_binderAccessor)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.UpdateContents",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_chapterIndex, i_contentsInformation, i_binderAccessor);

                // The binder accessor goes to the editor along with the contents information and
                // the target chapter index.
                CDtContentsSettingsEditor _editor
                    = new CDtContentsSettingsEditor(i_chapterIndex, i_contentsInformation, i_binderAccessor, 
                                                                m_documentDataAccessObject, m_pdfEditIF);
                editDocument(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.UpdateContents");
            }
        }

        /// <summary>
        /// ページ複写インポート
        /// </summary>
        /// <param name="i_insertPageIndex"></param>
        /// <param name="i_filePath"></param>
        /// <param name="i_pageList"></param>
        public void InsertClonePages(int i_insertPageIndex, string i_filePath,
            IList<CDtPageComposition> i_pageList, bool i_hasInvalidatedSignatures)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.InsertClonePages",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_insertPageIndex, i_filePath, i_pageList, i_hasInvalidatedSignatures);

                // The default place is only a starting value; both branches below replace it.
                CDtCompositionPlace _position = new CDtCompositionPlace();
                
                // A flat index equal to the total page count means "append after the last page".
                // Example: with 10 pages whose last place is (2,3), index 10 becomes (2,4). Any
                // other index is mapped to its chapter/page place by the data access object.
                int _totalPageCount = m_documentDataAccessObject.GetTotalPageCount();
                if (i_insertPageIndex == _totalPageCount)
                {
                    _position = m_documentDataAccessObject.GetLastPosition();
                    _position.PageIndex++;
                }
                else
                {
                    _position = m_documentDataAccessObject.GetPositionFromPageIndex(i_insertPageIndex);
                }
                
                // Delegates to the place-based overload, so both entry points share one editor and
                // one editDocument call.
                InsertClonePages(_position, i_filePath, i_pageList, i_hasInvalidatedSignatures);
            }
            finally 
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDocumentEditor.InsertClonePages");
            }
        }

        /// <summary>
        /// ページ複写インポート
        /// </summary>
        /// <param name="i_insertPlace"></param>
        /// <param name="i_filePath"></param>
        /// <param name="i_pageList"></param>
        public void InsertClonePages(CDtCompositionPlace i_insertPlace, string i_filePath,
            IList<CDtPageComposition> i_pageList, bool i_hasInvalidatedSignatures)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.InsertClonePages",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_insertPlace, i_filePath, i_pageList, i_hasInvalidatedSignatures);

                // Both InsertClonePages overloads end up here with a resolved chapter/page place.
                CDtInsertClonePagesEditor _editor
                    = new CDtInsertClonePagesEditor(i_insertPlace, i_filePath,
                    i_pageList, i_hasInvalidatedSignatures, m_documentDataAccessObject, m_pdfEditIF);

                editDocument(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDocumentEditor.InsertClonePages");
            }
        }

        /// <summary>
        /// Undo
        /// </summary>
		public void Undo()
		{
			try
			{
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.Undo");
                
                // The manager returns the change data for the undone command. Page settings
                // captured by changeEventHandler during the undo replace its PageSettingsList
                // before subscribers are notified.
                CDtChangeEventArgs _eventArgs = m_documentUndoRedoManager.Undo();
                if (m_changeIwbEventArgs != null && m_changeIwbEventArgs.PageSettingsList != null)
                {
                    _eventArgs.PageSettingsList = m_changeIwbEventArgs.PageSettingsList;
                }
                notifyChangeInformation(_eventArgs);
			}
            catch (CDtRestoreImpossibleException _ex)
            {
                CDtDefines.LOGGER.LogErrorException(_ex);
                throw;
            }
			finally
			{
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.Undo");
			}
		}

        /// <summary>
        /// Redo
        /// </summary>
		public void Redo()
		{
			try
			{
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.Redo");
                
                // Mirrors Undo: the manager's change data gets any page settings captured from the
                // PDF side and is then passed to notifyChangeInformation.
                CDtChangeEventArgs _eventArgs = m_documentUndoRedoManager.Redo();
                if (m_changeIwbEventArgs != null && m_changeIwbEventArgs.PageSettingsList != null)
                {
                    _eventArgs.PageSettingsList = m_changeIwbEventArgs.PageSettingsList;
                }
                notifyChangeInformation(_eventArgs);
			}
            catch (Exception _ex)
            {
                CDtDefines.LOGGER.LogErrorException(_ex);
                throw;
            }
			finally
			{
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.Redo");
			}
		}

        /// <summary>
        /// 「ブロック整形」マージ
        /// </summary>
        /// <param name="i_mergeObjectLayoutInfo"></param>
        /// <param name="i_hfSettings"></param>
        /// <param name="i_cancellationToken"></param>
        public void MergeObjectLayout(CDtMergeObjectLayoutInfo i_mergeObjectLayoutInfo, CDtHFSettings i_hfSettings, CancellationToken i_cancellationToken)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.MergeObjectLayout",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_mergeObjectLayoutInfo, i_hfSettings, i_cancellationToken);

                // The cancellation token is passed to the editor; a CDtCommandCanceledException
                // raised by the edit is logged at information level by editDocument and then
                // rethrown.
                CDtMergeObjectLayoutEditor _editor 
                    = new CDtMergeObjectLayoutEditor(i_mergeObjectLayoutInfo, i_hfSettings, i_cancellationToken,
                                                            m_documentDataAccessObject, m_pdfEditIF, m_pdfBlockIF);
                editDocument(_editor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.MergeObjectLayout");
            }
        }

        /// <summary>
        /// Only answers whether the pages can be divided; nothing is edited and no undo command is
        /// recorded.
        /// </summary>
        public bool CanDividePages(IList<int> i_dividePageIndexList)
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.CanDividePage",
                    "Argument1 = {0}", i_dividePageIndexList);

                result = CDtDividePagesEditor.CanDividePages(i_dividePageIndexList, m_documentDataAccessObject, m_pdfEditIF);

                return result;
            }
            finally
            {
                // The logged result stays false if the check throws.
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.CanDividePage", "Return = {0}", result);
            }
        }

        /// <summary>
        /// ロールバック
        /// 失敗した場合はCDtRestoreImpossibleExceptionをスローし、文書DB、計算機環境の破損を防止
        /// </summary>
        public void RollbackEdit()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.Rollback");

                // Rolls back the last edit by undoing it, which also raises the change
                // notification. The forward buffers are then trimmed so the undone step cannot be
                // redone.
                Undo();

                int pdfBufferCount = m_pdfEditIF.GetUndoRedoBufferCount();
                int documentBufferCount = m_documentUndoRedoManager.BufferCount;

                // Whichever side has more buffer entries has its forward buffer deleted; on a tie
                // both are deleted. Example: PDF 5 and document 3 clears only the PDF side, while
                // 4 and 4 clears both.
                if (pdfBufferCount >= documentBufferCount)
                {
                    m_pdfEditIF.DeleteForwardAllBuffer();
                }
                if (pdfBufferCount <= documentBufferCount)
                {
                    m_documentUndoRedoManager.DeleteForwardAllBuffer();
                }
            }
            catch (Exception _ex)
            {
                CDtDefines.LOGGER.LogErrorException(_ex);
                throw new CDtRestoreImpossibleException("DDM", 999);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.Rollback");
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.Dispose");
                // A second Dispose call does nothing because of this flag.
                if (!m_disposed)
                {
                    m_pdfEditIF.ChangeEventHandler -= changeEventHandler;
                    m_documentUndoRedoManager.Dispose();
                    // After this, the undo/redo manager is null, so edit, Undo, Redo and buffer
                    // methods must not be called on a disposed editor.
                    m_documentUndoRedoManager = null;

                    GC.SuppressFinalize(this);
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.Dispose");
            }
        }

        public void DeleteUndoRedoBuffer()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentEditor.DeleteUndoRedoBuffer");
                // Clears only this editor's document undo/redo buffers; the PDF interface's
                // buffers are not touched here.
                m_documentUndoRedoManager.DeleteAllBuffer();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentEditor.DeleteUndoRedoBuffer");
            }
        }

        /// <summary>
        /// 変更通知イベントハンドラ
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_eventArgs"></param>
        private void changeEventHandler(object i_sender, CDtChangeEventArgs i_eventArgs)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDocumentEditor.changeEventHandler",
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);

                // Stale change data is always cleared first, so a change never inherits page
                // settings from an earlier one. Null event args leave the field empty.
                m_changeIwbEventArgs = null;

                if (i_eventArgs != null)
                {
                    // Import-insert changes are forwarded to subscribers at once, wrapped in
                    // CDtChangeIwbEventArgs, and are not kept for a later edit.
                    if (i_eventArgs.ImportMode == DtImportMode.INSERT)
                    {
                        notifyChangeInformation(new CDtChangeIwbEventArgs(i_eventArgs));
                        return;
                    }
                    // Other changes are kept until the next editDocument, Undo or Redo copies
                    // their PageSettingsList into that notification.
                    m_changeIwbEventArgs = new CDtChangeIwbEventArgs(i_eventArgs);                    
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDocumentEditor.changeEventHandler");
            }
        }

        /// <summary>
        /// 変更通知
        /// </summary>
        /// <param name="i_changeEventArgs"></param>
        private void notifyChangeInformation(CDtChangeEventArgs i_changeEventArgs)
        {
            try
            {

                // A null argument is rejected, but the finally block still clears the stored
                // change data.
                if (i_changeEventArgs == null)
                {
                    throw new ArgumentNullException("i_changeEventArgs");
                }

                // With no subscribers this is a no-op apart from clearing the stored data.
                if (ChangeEventHandler != null)
                {
                    ChangeEventHandler(this, i_changeEventArgs);
                }
            }
            finally
            {
                // Clearing in finally means captured page settings are used for at most one
                // notification, even when a subscriber throws.
                m_changeIwbEventArgs = null;   
            }        
        }

        /// <summary>
        /// 文書編集実施
        /// </summary>
        /// <param name="i_editor"></param>
        private void editDocument(CDtEditor i_editor)
        {
            CDtEditResult _editResult = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDocumentEditor.editDocument", "Argument1 = {0}", i_editor);

                // TryEdit reports failure in its result rather than throwing, so the failure is
                // rethrown here from EditException.
                _editResult = CDtEditor.TryEdit(i_editor);

                // In this case _editResult.IsSuccess is false, so the catch below does not call
                // RestoreException.
                if (!_editResult.IsSuccess)
                {
                    throw _editResult.EditException;
                }

                if (m_changeIwbEventArgs != null)
                {
                    // The PDF-side page settings for this edit are attached to the editor's change
                    // data before subscribers see it.
                    _editResult.ChangeEventArgs.PageSettingsList = m_changeIwbEventArgs.PageSettingsList;
                }
                // Subscribers are notified before the undo command is recorded. If a subscriber
                // throws, the command is never added and the catch below restores the edit.
                notifyChangeInformation(_editResult.ChangeEventArgs);
                m_documentUndoRedoManager.AddUndoCommand(_editResult.EditCommnad);
            }
            catch (OutOfMemoryException _OutOfMemoryEx)
            {
                CDtDefines.LOGGER.LogErrorException(_OutOfMemoryEx);
                throw;
            }
            catch (CDtRestoreImpossibleException _restoreException)
            {
                CDtDefines.LOGGER.LogErrorException(_restoreException);
                throw;
            }
            catch (Exception _ex)
            {
                // Cancellation is logged at information level and other errors at error level;
                // both are rethrown afterwards.
                CDtCommandCanceledException _ce = _ex as CDtCommandCanceledException;
                if (_ce != null)
                {
                    CDtDefines.LOGGER.LogInformation("CDtCommandCanceledException:{0}", _ce.Message);
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(_ex);
                }
                // Restore runs only when TryEdit succeeded and a later step (notification or
                // recording the undo command) threw. If the restore itself fails,
                // CDtRestoreImpossibleException("DDM", 999) replaces the original exception.
                if (_editResult != null && _editResult.IsSuccess)
                {
                    try
                    {
                        i_editor.RestoreException();
                    }
                    catch (Exception)
                    {
                        throw new CDtRestoreImpossibleException("DDM", 999);
                    }
                }
                // When restore succeeds or is not needed, the original exception propagates.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDocumentEditor.editDocument");
            }
        }

        /// <summary>
        /// 文書編集実施（変更通知なし）
        /// </summary>
        /// <param name="i_editor"></param>
        private void editDocumentWithoutNotifyChange(CDtEditor i_editor)
        {
            CDtEditResult _editResult = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDocumentEditor.editDocumentWithoutNotifyChange", "Argument1 = {0}", i_editor);

                // Same edit flow as editDocument, but no change event is raised and no undo
                // command is recorded.
                _editResult = CDtEditor.TryEdit(i_editor);

                if (!_editResult.IsSuccess)
                {
                    throw _editResult.EditException;
                }

                // Change data captured from the PDF side during this edit is discarded, so it
                // cannot be attached to a later notification.
                if (m_changeIwbEventArgs != null)
                {
                    m_changeIwbEventArgs = null;
                }
            }
            catch (OutOfMemoryException _OutOfMemoryEx)
            {
                CDtDefines.LOGGER.LogErrorException(_OutOfMemoryEx);
                throw;
            }
            catch (CDtRestoreImpossibleException _restoreException)
            {
                CDtDefines.LOGGER.LogErrorException(_restoreException);
                throw;
            }
            catch (Exception _ex)
            {
                // Exceptions are logged the same way as in editDocument: cancellations at
                // information level, everything else as errors.
                CDtCommandCanceledException _ce = _ex as CDtCommandCanceledException;
                if (_ce != null)
                {
                    CDtDefines.LOGGER.LogInformation("CDtCommandCanceledException:{0}", _ce.Message);
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(_ex);
                }
                if (_editResult != null && _editResult.IsSuccess)
                {
                    try
                    {
                        i_editor.RestoreException();
                    }
                    catch (Exception)
                    {
                        throw new CDtRestoreImpossibleException("DDM", 999);
                    }
                }
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDocumentEditor.editDocumentWithoutNotifyChange");
            }
        }
    }
}
