/*
 * Pastes copied annotations from one page onto a list of target pages as an undoable command. The
 * constructor checks and copies the copied IDs, their group information and the target pages.
 * DoAction turns the IDs and groups into a group index list, copies the pages into an array, and
 * asks the facade to paste at the point (0,0). The facade hands back the pasted annotation info
 * through an out parameter. DoAction records whether any groups were copied, and then releases the
 * group and page lists. Undo and redo rely on three values that DoAction leaves set:
 * m_isGroupInnerSelect, m_copyAnnotationInfoList and m_copyIDList. DoAction must therefore run
 * before either of them.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Command;
    using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
    using Selnevel.elroVo.DocumentModel.PDFModel;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;
    /// <summary>
    /// Paste command for Successive Page Annotations Strategy
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtSubsequentPagesPasteAnnotationCommand : CDtAnnotationUndoRedoCommand
    {
        #region Constants

        /// <summary> This is the CDtSubsequentPagesPasteAnnotationCommand's class name. </summary>
        private const string LOG_CLASS_NAME = "CDtSubsequentPagesPasteAnnotationCommand";

        #endregion // Constants

        #region Fields

        /// <summary> Content of copied location, integer. </summary>
        private IList<uint> m_copyIDList = null;
        /// <summary> Added group information. </summary>
        private IList<CDtGroupInfo> m_copyGroupInfoList = null;

        /// <summary> Target Pages to paste to </summary>
        private IList<int> m_targetPageList;
        /// <summary> Copied inside of group? </summary>
        private bool m_isGroupInnerSelect;
        /// <summary> Copied annotations. </summary>
        private IList<CDtAbstractAnnotationInfo> m_copyAnnotationInfoList;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Prohibit use of Default Constructor.
        /// </summary>
        private CDtSubsequentPagesPasteAnnotationCommand() : this(string.Empty, null, null, -1, null,null,null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_modeKey">mode node name.</param>
        /// <param name="i_documentViewModel">document view model.</param>
        /// <param name="i_pdfModelFacade">PDF Model facade.</param>
        /// <param name="i_pageNumber">page number.</param>
        /// <param name="i_copyIDList">content of copied location</param>
        /// <param name="i_copyGroupInfoList">group information</param>
        /// <param name="i_targetPageList">target pages</param>
        /// <exception cref="ArgumentNullException">
        /// i_copyIDList is null.
        /// i_copyGroupInfoList is null.
        /// i_targetPageList is null.
        /// </exception>
        public CDtSubsequentPagesPasteAnnotationCommand(
            string i_modeKey,
            CDtDocumentViewModel i_documentViewModel,
            CDtPDFModelFacade i_pdfModelFacade,
            int i_pageNumber,
            IList<uint> i_copyIDList,
            IList<CDtGroupInfo> i_copyGroupInfoList,
            IList<int> i_targetPageList)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // The checks run in the order IDs, groups, pages, so the first null among them is the
            // one named in the exception. Each check logs the error before throwing.
            if (i_copyIDList == null)
            {
                CDtDefines.LOGGER.LogError("i_copyIDListにnullは渡せません", new object[] { i_copyIDList });
                throw new ArgumentNullException("i_copyIDList");
            }

            if (i_copyGroupInfoList == null)
            {
                CDtDefines.LOGGER.LogError("i_copyGroupInfoListにnullは渡せません", new object[] { i_copyGroupInfoList });
                throw new ArgumentNullException("i_copyGroupInfoList");
            }

            if (i_targetPageList == null)
            {
                CDtDefines.LOGGER.LogError("i_targetPageListにnullは渡せません", new object[] { i_targetPageList });
                throw new ArgumentNullException("i_targetPageList");
            }

            // Shallow copies: the lists are the command's own, but their elements are the caller's
            // values and objects.
            this.m_copyIDList = new List<uint>(i_copyIDList);
            this.m_copyGroupInfoList = new List<CDtGroupInfo>(i_copyGroupInfoList);
            this.m_targetPageList = new List<int>(i_targetPageList);
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Do action of the command.
        /// </summary>
        /// <param name="i_parameter">a parameter used for action.</param>
        /// <returns>do data.</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // If any step throws, result stays null, and the exception goes on after the finally
            // block has released the lists.
            CDtAnnotationUndoRedoCommandResult result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSubsequentPagesPasteAnnotationCommand.DoAction", "Argument1 = {0}", i_parameter);

                // Paste-Position acquisition.
                double x = default(double);
                // Both coordinates stay at default(double), which is 0, so the facade always
                // receives the paste point (0,0).
                double y = default(double);
                Point copyLocation = new Point(x, y);

                // Convert Group List -> group index List
                IList<int> groupIndexList = CDtAnnotationUIUtility.ConvertClipDataToGroupIndexList(
                    CDtAnnotationUIUtility.ConvertGroupIndexListToClipData(m_copyIDList, m_copyGroupInfoList));


                // index list of target pages
                int[] targetPagesArray = new int[this.m_targetPageList.Count];
                // Copies the target pages into the array in list order. For example, pages [3, 5,
                // 7] become {3, 5, 7}, and an empty list gives an empty array.
                int counter = 0;
                foreach (int page in m_targetPageList)
                {
                    targetPagesArray[counter] = page;
                    ++counter;
                }

                // TargetPageNumber is the page the copy came from. The group index list built just
                // above goes with the IDs. The out argument writes straight into
                // m_copyAnnotationInfoList, which undo and redo later pass back into their
                // results. The returned list becomes the result of DoAction.
                IList<CDtAbstractAnnotationInfo> stampIdList = this.PdfModelFacade.SubsequentPagesPasteAnnotation(this.TargetPageNumber, 
                                                                                                           this.m_copyIDList, 
                                                                                                           copyLocation, 
                                                                                                           groupIndexList,
                                                                                                           targetPagesArray, 
                                                                                                           out this.m_copyAnnotationInfoList);

                // Determine whether inner is chosen
                if ((m_copyGroupInfoList != null) && (0 < this.m_copyGroupInfoList.Count))
                {
                    // At least one copied group entry makes this a group paste, which sets the
                    // flag to false. The test runs after the paste, so if the facade throws, the
                    // flag keeps its default of false.
                    m_isGroupInnerSelect = false;
                }
                else
                {
                    // When no group information was copied, the flag is true. Undo and redo then
                    // also pass m_copyIDList into their results.
                    m_isGroupInnerSelect = true;
                }

                // create result
                result = new CDtAnnotationUndoRedoCommandResult(
                    this.ModeKey, 
                    this.TargetPageNumber,
                    stampIdList);
            }            
            finally
            {
                // The group list and page list are cleared and set to null whether or not the
                // paste succeeded. Undo and redo do not read them. m_copyIDList and
                // m_copyAnnotationInfoList are kept because undo and redo do read them.
                if (this.m_copyGroupInfoList != null)
                {
                    this.m_copyGroupInfoList.Clear();
                    this.m_copyGroupInfoList = null;
                }

                if (this.m_targetPageList != null)
                {
                    this.m_targetPageList.Clear();
                    this.m_targetPageList = null;
                }

                CDtDefines.LOGGER.LogFunctionEnd("CDtSubsequentPagesPasteAnnotationCommand.DoAction", null);
            }

            return result;
        }

        /// <summary>
        /// Execute undo.
        /// </summary>
        protected override CDtUndoRedoEditResult undo()
        {
            CDtAnnotationUndoRedoCommandResult result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSubsequentPagesPasteAnnotationCommand.undo", null);
                // Calls the facade's Undo with no arguments, unlike redo. The page annotation IDs
                // it reports as updated go into the result.
                CDtPDFModelUndoRedoResult facadeResult = this.PdfModelFacade.Undo();
                // Both branches pass the updated ID list and the annotation info captured by
                // DoAction. Only the branch with no groups also adds the copied IDs.
                if (!this.m_isGroupInnerSelect)
                {
                    result = new CDtAnnotationUndoRedoCommandResult(
                        this.ModeKey,
                        this.TargetPageNumber,
                        facadeResult.UpdatePageAnnotationIDsList,
                        this.m_copyAnnotationInfoList);
                }
                else
                {
                    // Used when no group information was copied. It adds m_copyIDList, which still
                    // holds the IDs given to the constructor.
                    result = new CDtAnnotationUndoRedoCommandResult(
                        this.ModeKey,
                        this.TargetPageNumber,
                        facadeResult.UpdatePageAnnotationIDsList,
                        this.m_copyAnnotationInfoList,
                        this.m_copyIDList);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSubsequentPagesPasteAnnotationCommand.undo", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Execute redo.
        /// </summary>
        protected override CDtUndoRedoEditResult redo()
        {
            CDtAnnotationUndoRedoCommandResult result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSubsequentPagesPasteAnnotationCommand.redo", null);
                IList<CDtAbstractAnnotationInfo> newAnnotations = null;
                // The redo result object is dropped. Only the annotations returned through the out
                // parameter are used.
                this.PdfModelFacade.Redo(true, out newAnnotations);
                // Branches on the same flag as undo, so a command always builds the same form of
                // result for both undo and redo.
                if (!this.m_isGroupInnerSelect)
                {
                    result = new CDtAnnotationUndoRedoCommandResult(
                        this.ModeKey,
                        this.TargetPageNumber,
                        newAnnotations,
                        this.m_copyAnnotationInfoList);
                }
                else
                {
                    // Passes the re-applied annotations, the info captured by DoAction and the
                    // copied IDs.
                    result = new CDtAnnotationUndoRedoCommandResult(
                        this.ModeKey,
                        this.TargetPageNumber,
                        newAnnotations,
                        this.m_copyAnnotationInfoList,
                        m_copyIDList);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSubsequentPagesPasteAnnotationCommand.redo", "Return = {0}", result);
            }
            return result;
        }

        #endregion // Methods
    }
}
