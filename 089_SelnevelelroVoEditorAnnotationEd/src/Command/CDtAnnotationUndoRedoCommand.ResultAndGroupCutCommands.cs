/*
 * Defines the result object that annotation undo/redo commands hand back, and three commands built
 * on it: cancelling an annotation group, creating a group, and cutting annotations. Each command's
 * DoAction calls one operation on the PDF model facade and wraps the returned annotation infos in
 * a CDtAnnotationUndoRedoCommandResult. Its undo and redo call the facade's Undo or Redo and
 * choose the GroupDrawingMode the result reports. The result's public constructors all chain
 * through the private mode-key constructor and then layer on page index, update list or delete
 * lookup, selection data and drawing mode. Each command copies the caller's ID list at
 * construction, and the group commands release that copy when DoAction finishes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    /// <summary>
    /// Undo/Redo用のコマンドの戻り値
    /// </summary>
    [CLSCompliant(false)]
    public class CDtAnnotationUndoRedoCommandResult : CDtUndoRedoEditResult
    {
        #region CLASS NAME

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtAnnotationUndoRedoCommandResult";

        #endregion
        #region PROPERTIES
        /// <summary>
        /// 対象となる注釈のページ位置
        /// </summary>
        public int CurrentPageIndex { get; private set; }

        /// <summary>
        /// 削除注釈情報を保持したかどうか
        /// </summary>
        public bool HasDeleteAnnotationList { get; private set; }

        /// <summary>
        /// 更新のあった注釈情報リストを取得します
        /// </summary>
        /// <remarks>注釈の全情報を持っているため数は少なくしてください</remarks>
        /// <remarks>注釈は1pageとは限らない</remarks>
        public IList<CDtAbstractAnnotationInfo> UpdateAnnotationInfoList { get; private set; }

        /// <summary>
        /// 削除する注釈情報のリストを取得します
        /// </summary>
        /// <remarks>削除する注釈はIDのリスト</remarks>
        /// <remarks>注釈は1pageとは限らない</remarks>
        public ILookup<int, uint> DeleteAnnotationInfoList { get; private set; }

        /// <summary>
        /// 選択中の注釈情報リストを取得します。
        /// </summary>
        public IList<CDtAbstractAnnotationInfo> SelectedAnnotationInfoList { get; private set; }

        /// <summary>
        /// 注釈のグループ描画の状態を取得します。
        /// </summary>
        public DtGroupDrawingMode GroupDrawingMode { get; private set; }


        /// <summary>
        /// 選択する注釈のIDのリストを取得します
        /// </summary>
        public IList<UInt32> SelectedAnnotationIDList { get; private set; }

        /// <summary>
        /// 選択しているテキスト系注釈プロパティを取得します。
        /// </summary>
        public CDtTextSelectionPropertySettings SelectedTextPropertySettings { get; private set; }
        #endregion //PROPERTIES

        #region CDtAnnotationUndoRedoCommandResult constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtAnnotationUndoRedoCommandResult() : base(string.Empty)
        {
            // Used only by the parameterless constructor, which passes an empty mode key to the
            // base. The public constructors chain to the mode-key constructor instead and never
            // run this body, so any property they leave unset keeps its type default rather than
            // the values below: CurrentPageIndex is 0, not -1, and GroupDrawingMode is the enum's
            // zero value.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult", null);

                // Only this private path leaves both return-mode flags false; every public
                // constructor sets them to true.
                this.ReturnModeUndo = false;
                this.ReturnModeRedo = false;
                this.CurrentPageIndex = -1;
                this.UpdateAnnotationInfoList = null;
                this.DeleteAnnotationInfoList = null;
                this.HasDeleteAnnotationList = false;
                this.SelectedAnnotationInfoList = null;
                this.GroupDrawingMode = DtGroupDrawingMode.None;
                this.SelectedAnnotationIDList = null;
                this.SelectedTextPropertySettings = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult", null);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtAnnotationUndoRedoCommandResult(string i_modeKey) : base(i_modeKey)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult",
                    "Argument1 = {0}", i_modeKey);

                // Every public constructor reaches this body through its chain, so every result a
                // command returns has both flags true and CommandKind set to Annotation.
                this.ReturnModeUndo = true;
                this.ReturnModeRedo = true;
                this.CommandKind = DtCommandKind.Annotation;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult", null);
            }
        }

        /// <summary>
        /// 更新リストありのコンストラクタ
        /// </summary>
        public CDtAnnotationUndoRedoCommandResult(string i_modeKey, int i_pageIndex, IList<CDtAbstractAnnotationInfo> i_updateAnnotationList) : this(i_modeKey)
        {
            try
            {
                // Logs the page index and the update list object, not the list's items.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult",
                    "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_updateAnnotationList);

                // This overload is the base of the update-list family. Other update-list overloads
                // that chain here only adjust the drawing mode or add selected IDs afterwards.
                this.CurrentPageIndex = i_pageIndex;
                this.UpdateAnnotationInfoList = i_updateAnnotationList;
                // The same list instance serves as both the update list and the selection, so the
                // annotations the model changed become the selection. If DoAction gets back three
                // updated annotations, all three are reported as selected. GroupDrawingMode is
                // left unset here.
                this.SelectedAnnotationInfoList = i_updateAnnotationList;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult", null);
            }
        }

        /// <summary>
        /// 更新リストありのコンストラクタ
        /// </summary>
        /// <param name="i_groupDrawingMode">注釈のグループ描画の状態</param>
        public CDtAnnotationUndoRedoCommandResult(string i_modeKey, int i_pageIndex, IList<CDtAbstractAnnotationInfo> i_updateAnnotationList, DtGroupDrawingMode i_groupDrawingMode) : this(i_modeKey, i_pageIndex, i_updateAnnotationList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult",
                    "Argument1 = {0}", i_groupDrawingMode);

                // Runs after the chained constructor has stored page, update and selection lists,
                // and adds only the drawing mode. The commands below use this overload from undo
                // and redo to report Group or None.
                this.GroupDrawingMode = i_groupDrawingMode;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult", null);
            }
        }

        /// <summary>
        /// 更新リストありのコンストラクタ
        /// </summary>
        /// <param name="i_updateAnnotationList">更新リスト</param>
        /// <param name="i_selectedAnnotationIDList">選択状態のリスト</param>
        public CDtAnnotationUndoRedoCommandResult(string i_modeKey, int i_pageIndex, IList<CDtAbstractAnnotationInfo> i_updateAnnotationList, IList<UInt32> i_selectedAnnotationIDList)
            : this(i_modeKey, i_pageIndex, i_updateAnnotationList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult",
                    "Argument1 = {0}", i_selectedAnnotationIDList);

                // Supplying an ID list always switches the mode to GroupInnerSelect, whatever the
                // caller's context. The selection list set by the chained constructor still equals
                // the update list.
                this.GroupDrawingMode = DtGroupDrawingMode.GroupInnerSelect;
                this.SelectedAnnotationIDList = i_selectedAnnotationIDList;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult", null);
            }
        }

        /// <summary>
        /// 更新リストありのコンストラクタ
        /// </summary>
        public CDtAnnotationUndoRedoCommandResult(string i_modeKey, int i_pageIndex, IList<CDtAbstractAnnotationInfo> i_updateAnnotationList, IList<CDtAbstractAnnotationInfo> i_selectedAnnotationList) : this(i_modeKey)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "CDtAnnotationUndoRedoCommandResult.CDtAnnotationUndoRedoCommandResult",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_updateAnnotationList, i_selectedAnnotationList);

                // Chains straight to the mode-key constructor rather than the three-argument one,
                // so the update and selection lists can differ here. For example, two annotations
                // may be updated while one other annotation is reported as selected.
                this.CurrentPageIndex = i_pageIndex;
                this.UpdateAnnotationInfoList = i_updateAnnotationList;
                this.SelectedAnnotationInfoList = i_selectedAnnotationList;
                // A separate selection list implies Group mode. An overload that chains here can
                // still replace this value.
                this.GroupDrawingMode = DtGroupDrawingMode.Group;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult", null);
            }
        }

        /// <summary>
        /// 更新リストありのコンストラクタ
        /// </summary>
        public CDtAnnotationUndoRedoCommandResult(string i_modeKey, int i_pageIndex, IList<CDtAbstractAnnotationInfo> i_updateAnnotationList, IList<CDtAbstractAnnotationInfo> i_selectedAnnotationList, IList<UInt32> i_selectedAnnotationIDList)
            : this(i_modeKey, i_pageIndex, i_updateAnnotationList, i_selectedAnnotationList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult",
                    "Argument1 = {0}", i_selectedAnnotationIDList);

                // Replaces the Group value set by the chained constructor. Passing selected IDs
                // therefore always ends in GroupInnerSelect.
                this.GroupDrawingMode = DtGroupDrawingMode.GroupInnerSelect;
                this.SelectedAnnotationIDList = i_selectedAnnotationIDList;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult", null);
            }
        }

        /// <summary>
        /// 削除リストありのコンストラクタ
        /// </summary>
        public CDtAnnotationUndoRedoCommandResult(string i_modeKey, int i_pageIndex, ILookup<int, UInt32> i_deleteAnnotationList) : this(i_modeKey)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult",
                    "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_deleteAnnotationList);

                this.CurrentPageIndex = i_pageIndex;
                // Stores the deleted annotation IDs grouped by an int key, so one result can carry
                // deletions under several keys. UpdateAnnotationInfoList and
                // SelectedAnnotationInfoList stay null on this path unless a later overload sets
                // the selection.
                this.DeleteAnnotationInfoList = i_deleteAnnotationList;
                // Only the delete-lookup overloads and those chaining to them set this flag, so
                // consumers can tell a deletion result from an update result without checking the
                // lookup for null.
                this.HasDeleteAnnotationList = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult", null);
            }
        }

        /// <summary>
        /// 削除リストありのコンストラクタ
        /// </summary>
        /// <param name="i_selectedTextPropertySettings">選択しているテキスト系注釈プロパティ</param>
        public CDtAnnotationUndoRedoCommandResult(string i_modeKey, int i_pageIndex, ILookup<int, UInt32> i_deleteAnnotationList, CDtTextSelectionPropertySettings i_selectedTextPropertySettings) : this(i_modeKey, i_pageIndex, i_deleteAnnotationList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult",
                    "Argument1 = {0}", i_selectedTextPropertySettings);

                // Adds the text-annotation property settings on top of a deletion result. Page
                // index and delete lookup come from the chained constructor, and the drawing mode
                // is left unset.
                this.SelectedTextPropertySettings = i_selectedTextPropertySettings;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult", null);
            }
        }

        /// <summary>
        /// 削除リストありのコンストラクタ
        /// </summary>
        public CDtAnnotationUndoRedoCommandResult(string i_modeKey, int i_pageIndex, ILookup<int, UInt32> i_deleteAnnotationList, IList<CDtAbstractAnnotationInfo> i_selectedAnnotationList) : this(i_modeKey, i_pageIndex, i_deleteAnnotationList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult",
                    "Argument1 = {0}", i_selectedAnnotationList);

                // The deletion counterpart of the update-plus-selection overload: the selection is
                // kept apart from the deleted IDs, and the mode becomes Group.
                this.SelectedAnnotationInfoList = i_selectedAnnotationList;
                this.GroupDrawingMode = DtGroupDrawingMode.Group;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult", null);
            }
        }

        /// <summary>
        /// 削除リストありのコンストラクタ
        /// </summary>
        public CDtAnnotationUndoRedoCommandResult(string i_modeKey, int i_pageIndex, ILookup<int, UInt32> i_deleteAnnotationList, IList<CDtAbstractAnnotationInfo> i_selectedAnnotationList, IList<UInt32> i_selectedAnnotationIDList)
            : this(i_modeKey, i_pageIndex, i_deleteAnnotationList, i_selectedAnnotationList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult",
                    "Argument1 = {0}", i_selectedAnnotationIDList);

                // As on the update side, adding selected IDs replaces Group with GroupInnerSelect
                // after the chained constructor has run.
                this.GroupDrawingMode = DtGroupDrawingMode.GroupInnerSelect;
                this.SelectedAnnotationIDList = i_selectedAnnotationIDList;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAnnotationUndoRedoCommandResult", null);
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// ToString出力用
        /// </summary>
        public override string ToString()
        {
            // The collections are appended through Append(object), which writes the object's own
            // ToString. For List<T> that is the type name rather than the items, and a null
            // property adds nothing after its label.
            StringBuilder sb = new StringBuilder();
            sb.Append("CurrentPageIndex : ").Append(this.CurrentPageIndex);
            sb.Append(", HasDeleteAnnotationList : ").Append(this.HasDeleteAnnotationList);
            sb.Append(", UpdateAnnotationInfoList : ").Append(this.UpdateAnnotationInfoList);
            sb.Append(", DeleteAnnotationInfoList : ").Append(this.DeleteAnnotationInfoList);
            sb.Append(", SelectedAnnotationInfoList : ").Append(this.SelectedAnnotationInfoList);
            sb.Append(", GroupDrawingMode : ").Append(this.GroupDrawingMode);
            sb.Append(", SelectedAnnotationIDList : ").Append(this.SelectedAnnotationIDList);
            sb.Append(", SelectedTextPropertySettings : ").Append(this.SelectedTextPropertySettings);
            return sb.ToString();
        }
        #endregion //METHODS
    }

    /// <summary>
    /// 注釈のグループ処理解除処理用コマンド
    /// </summary>
    [CLSCompliant(false)]
    public class CDtCancelAnnotationGroupCommand : CDtAnnotationUndoRedoCommand
    {
        #region CLASS NAME
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtCancelAnnotationGroupCommand";
        #endregion

        #region FIELDS
        /// UNDO: 処理を取り消す注釈(ID)群
        /// REDO: グループ化対象の注釈(ID)群
        private IList<UInt32> m_annotationIDList;
        #endregion

        #region CDtCancelAnnotationGroupCommand constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtCancelAnnotationGroupCommand() : this(string.Empty, null, null, -1, null) { }

        /// <summary>
        /// メインのコンストラクタ
        /// </summary>
        public CDtCancelAnnotationGroupCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, IList<UInt32> i_annotationIDList) : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // The check runs after the base constructor has already taken the mode key, view
            // model, facade and page number. A null ID list stops construction with
            // ArgumentNullException.
            if ( i_annotationIDList == null)
            {
                CDtDefines.LOGGER.LogError("i_annotationInfoListにnullは渡せません", i_annotationIDList);
                throw new ArgumentNullException("i_annotationIDList");
            }
            // Copying decouples the command from the caller's list, so the caller may reuse or
            // clear its list after constructing the command.
            this.m_annotationIDList = new List<UInt32>(i_annotationIDList);  // 注釈のコピー。
        }
        #endregion

        #region CDtCancelAnnotationGroupCommand overrides
        /// <summary>
        /// 指定された注釈(ID配列)のグループ処理解除をモデルに指示します。
        /// </summary>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtAnnotationUndoRedoCommandResult r = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DoAction",
                    "Argument1 = {0}", i_parameter);

                // The facade returns the annotations it changed. The result uses the
                // three-argument overload, so those annotations are also the selection and no
                // drawing mode is set.
                IList<CDtAbstractAnnotationInfo> updateAnnotationInfoList = this.PdfModelFacade.CancelAnnotationGroup(this.TargetPageNumber, this.m_annotationIDList);

                r = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updateAnnotationInfoList);
                return r;

            }
            finally
            {
                // Runs whether the facade call returned or threw, so the ID copy is released after
                // the first DoAction either way. Undo and redo below never read the list, so
                // releasing it does not affect them.
                if (this.m_annotationIDList != null)
                {
                    this.m_annotationIDList.Clear();
                    this.m_annotationIDList = null;
                }
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DoAction", "Return = {0}", r);
            }
        }


        /// <summary>
        /// Undo操作
        /// </summary>
        protected override CDtUndoRedoEditResult undo()
        {
            CDtAnnotationUndoRedoCommandResult r = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".undo", null);

                IList<CDtAbstractAnnotationInfo> updateAnnotationInfoList = null;
                // Cancel-group undo passes true to Undo and reports Group, while its redo passes
                // false and reports None.
                this.PdfModelFacade.Undo(true, out updateAnnotationInfoList);

                // The updated infos go in as both update and selection lists, with the mode set
                // explicitly.
                r = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updateAnnotationInfoList, DtGroupDrawingMode.Group);

                return r;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".undo", "Return = {0}", r);
            }
        }

        /// <summary>
        /// Redo操作
        /// </summary>
        protected override CDtUndoRedoEditResult redo()
        {
            CDtAnnotationUndoRedoCommandResult r = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".redo", null);

                IList<CDtAbstractAnnotationInfo> updateAnnotationInfoList = null;
                // The flag passed here is false, unlike this command's undo and both calls in the
                // create-group command. Keep that distinction if changing either side.
                this.PdfModelFacade.Redo(false, out updateAnnotationInfoList);

                // Redoing the cancel reports None as the drawing mode.
                r = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updateAnnotationInfoList, DtGroupDrawingMode.None);

                return r;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".redo", "Return = {0}", r);
            }
        }
        #endregion
    }


    /// <summary>
    /// 注釈のグループ作成処理用コマンド
    /// </summary>
    [CLSCompliant(false)]
    public class CDtCreateAnnotationGroupCommand : CDtAnnotationUndoRedoCommand
    {
        #region CLASS NAME
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtCreateAnnotationGroupCommand";
        #endregion

        #region FIELDS
        /// UNDO: 処理を取り消す注釈(ID)群
        /// REDO: グループ化対象の注釈(ID)群
        private IList<UInt32> m_annotationIDList;
        #endregion

        #region CDtCreateAnnotationGroupCommand constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtCreateAnnotationGroupCommand() : this(string.Empty, null, null, -1, null) { }

        /// <summary>
        /// メインのコンストラクタ
        /// </summary>
        public CDtCreateAnnotationGroupCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, IList<UInt32> i_annotationIDList) : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // Same guard as the cancel command. A null list throws before the copy is made.
            if( i_annotationIDList == null )
            {
                CDtDefines.LOGGER.LogError("i_annotationIDListにnullは渡せません", i_annotationIDList);
                throw new ArgumentNullException("i_annotationIDList");
            }
            // Private copy, so later edits to the caller's list cannot change which annotations
            // get grouped.
            this.m_annotationIDList = new List<UInt32>(i_annotationIDList);  // 注釈のコピー。
        }
        #endregion

        #region CDtCreateAnnotationGroupCommand overrides
        /// <summary>
        /// 指定された注釈(ID配列)のグループ作成をモデルに指示します。
        /// </summary>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtAnnotationUndoRedoCommandResult r = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DoAction",
                    "Argument1 = {0}", i_parameter);

                // The facade groups the listed annotations on the target page and returns the
                // changed annotation infos. These become both the update and selection lists of
                // the result.
                IList<CDtAbstractAnnotationInfo> updateAnnotationInfoList = this.PdfModelFacade.CreateAnnotationGroup(this.TargetPageNumber, this.m_annotationIDList);

                r = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updateAnnotationInfoList);
                return r;

            }
            finally
            {
                // The copy is dropped in the finally block, so it is released even when
                // CreateAnnotationGroup throws. Undo and redo do not depend on it.
                if (this.m_annotationIDList != null)
                {
                    this.m_annotationIDList.Clear();
                    this.m_annotationIDList = null;
                }
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DoAction", "Return = {0}", r);
            }
        }


        /// <summary>
        /// Undo操作
        /// </summary>
        protected override CDtUndoRedoEditResult undo()
        {
            CDtAnnotationUndoRedoCommandResult r = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".undo", null);


                IList<CDtAbstractAnnotationInfo> updateAnnotationInfoList = null;
                // Both undo and redo of group creation pass true and report Group mode, unlike the
                // cancel command, whose redo uses false and None.
                this.PdfModelFacade.Undo(true, out updateAnnotationInfoList);

                r = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updateAnnotationInfoList, DtGroupDrawingMode.Group);


                return r;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".undo", "Return = {0}", r);
            }
        }

        /// <summary>
        /// Redo操作
        /// </summary>
        protected override CDtUndoRedoEditResult redo()
        {
            CDtAnnotationUndoRedoCommandResult r = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".redo", null);

                IList<CDtAbstractAnnotationInfo> updateAnnotationInfoList = null;
                this.PdfModelFacade.Redo(true, out updateAnnotationInfoList);


                // The same overload and Group mode as undo, so both directions report grouped
                // drawing for the refreshed annotations.
                r = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updateAnnotationInfoList, DtGroupDrawingMode.Group);



                return r;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".redo", "Return = {0}", r);
            }
        }
        #endregion
    }


    /// <summary>
    /// 切り取り用コマンド
    /// </summary>
    [CLSCompliant(false)]
    public class CDtCutAnnotationCommand : CDtAnnotationUndoRedoCommand
    {

        #region CLASS NAME
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtCutAnnotationCommand";
        #endregion

        #region FIELDS
        /// UNDO: 処理を取り消す注釈(ID)群
        /// REDO: 処理対象の注釈(ID)群
        private IList<UInt32> m_annotationIDList;


        /// UNDO: 処理を取り消すグループ情報群
        /// REDO: 処理対象の注釈群がグループ化されていた場合に、メンバが有していたグループ情報群
        private IList<CDtGroupInfo> m_groupInfoList;

        /// <summary>
        /// エディタインスタンスのID
        /// </summary>
        private string m_editorID = string.Empty;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// コピーした情報を取得します
        /// </summary>
        public CDtAnnotationCopyInfo AnnotationCopyInfo { get; private set; }
        #endregion

        #region CDtCutAnnotationCommand constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtCutAnnotationCommand() : this(string.Empty, null, null, -1, null, null, string.Empty) { }

        /// <summary>
        /// メインのコンストラクタ
        /// </summary>
        public CDtCutAnnotationCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber,
                                IList<UInt32> i_annotationIDList, IList<CDtGroupInfo> i_groupInfoList, string i_editorID) : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // All three arguments are checked before anything is stored. A failure on any one
            // throws, and no field is assigned.
            if(i_annotationIDList == null)
            {
                CDtDefines.LOGGER.LogError("i_annotationIDListにnullは渡せません", i_annotationIDList);
                throw new ArgumentNullException("i_annotationIDList");
            }
            if(i_groupInfoList == null)
            {
                CDtDefines.LOGGER.LogError("i_groupInfoListにnullは渡せません", i_groupInfoList);
                throw new ArgumentNullException("i_groupInfoList");
            }
            // An empty editor ID is rejected as well as null, and both cases raise
            // ArgumentNullException.
            if (string.IsNullOrEmpty(i_editorID))
            {
                CDtDefines.LOGGER.LogError("i_editorIDにnullと空文字は渡せません", i_editorID);
                throw new ArgumentNullException("i_editorID");
            }
            // Unlike the group commands, this copy is never cleared, because undo needs the IDs
            // again when the cut was not a group.
            this.m_annotationIDList = new List<UInt32>(i_annotationIDList);  // 注釈のコピー。
            // Kept for the life of the command. Its count decides which drawing mode undo reports.
            this.m_groupInfoList = new List<CDtGroupInfo>(i_groupInfoList);  // グループ情報を保持する。
            this.m_editorID = i_editorID;
        }
        #endregion

        #region CDtCutAnnotationCommand overrides
        /// <summary>
        /// 指定された注釈を切り取りするようにモデルに指示します
        /// </summary>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtAnnotationUndoRedoCommandResult r = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DoAction",
                    "Argument1 = {0}", i_parameter);

                IList<CDtAbstractAnnotationInfo> updateAnnotationInfoList = null;
                // The temporary path is read from a static member of CDtAnnotationCopyInfo, not
                // from this command. The facade receives it together with the IDs, group infos and
                // editor ID.
                var tempPath = CDtAnnotationCopyInfo.TemporaryDocumentPath;
                // One call does the whole cut. It returns the copy info and, through the out
                // parameter, the annotation infos the model updated.
                CDtAnnotationCopyInfo annotationCopyInfo = this.PdfModelFacade.CutAnnotation(this.TargetPageNumber, this.m_annotationIDList, this.m_groupInfoList, tempPath, this.m_editorID, out updateAnnotationInfoList);
                // Exposes the copy info through a public property, so callers read it after
                // DoAction returns. It stays set across undo and redo.
                this.AnnotationCopyInfo = annotationCopyInfo;

                // The updated infos become both update and selection lists, and no drawing mode is
                // set.
                r = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updateAnnotationInfoList);
                return r;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DoAction", "Return = {0}", r);
            }
        }

        /// <summary>
        /// Undo操作
        /// </summary>
        protected override CDtUndoRedoEditResult undo()
        {
            CDtAnnotationUndoRedoCommandResult r = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".undo", null);

                IList<CDtAbstractAnnotationInfo> updateAnnotationInfoList = null;
                // The model's undo restores the cut annotations and reports them through the out
                // list. The branch below only decides how the result describes them.
                this.PdfModelFacade.Undo(true, out updateAnnotationInfoList);

                // Group info present means the cut annotations belonged to groups, so the result
                // reports Group mode.
                if (m_groupInfoList != null && 0 < m_groupInfoList.Count)
                {
                    r = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updateAnnotationInfoList, DtGroupDrawingMode.Group);
                }
                else
                {
                    // With an empty group list, the original cut IDs become
                    // SelectedAnnotationIDList. For example, cutting ungrouped annotations 5, 7
                    // and 9 gives a result in GroupInnerSelect mode with IDs {5, 7, 9} selected.
                    r = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, updateAnnotationInfoList, this.m_annotationIDList);
                }

                return r;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".undo", "Return = {0}", r);
            }
        }

        /// <summary>
        /// Redo操作
        /// </summary>
        protected override CDtUndoRedoEditResult redo()
        {
            CDtAnnotationUndoRedoCommandResult r = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".redo", null);

                // Cut対象の先頭が2pで、2pと1pを同時に選択された状態だった時も必ず2pから削除されるためここでの引数のpageNumberは削除に使わない
                CDtPDFModelUndoRedoResult modelResult = this.PdfModelFacade.Redo();

                // Redo takes the parameterless facade overload and passes
                // UpdatePageAnnotationIDsList from its result, so the constructor overload used
                // depends on that property's type. TargetPageNumber only fills CurrentPageIndex in
                // the result.
                r = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, modelResult.UpdatePageAnnotationIDsList);

                return r;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".redo", "Return = {0}", r);
            }
        }
        #endregion
    }
}
