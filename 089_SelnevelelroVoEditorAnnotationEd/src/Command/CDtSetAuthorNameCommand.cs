/*
 * Sets the author name property on a list of annotations on one page as an undoable command. The
 * constructor checks and copies the target annotation list and group list. DoAction passes the
 * annotations to the facade's SetPropertyData with AuthorName, wraps the returned list in a
 * result, and then releases the annotation list. Undo and redo go back through the facade's Undo
 * and Redo and build their result from the group list, which stays set for the life of the
 * command. Only the group list, not the annotation list, is read after DoAction.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    using System;
    using System.Collections.Generic;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Command;
    using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
    using Selnevel.elroVo.DocumentModel.PDFModel;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    /// <summary>
    /// Command which executes changing annotation property.
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtSetAuthorNameCommand : CDtAnnotationUndoRedoCommand
    {
        /// <summary>
        /// This is the <see cref="CDtSetAnnotationPropertyCommand"/>'s class name.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtSetAnnotationPropertyCommand";
        /// <summary> Added group information. </summary>
        private IList<CDtGroupInfo> m_groupInfoList = null;
        /// <summary> Property change target annotations </summary>
        private IList<CDtAbstractAnnotationInfo> m_annotationInfoList = null;
        
        /// <summary>
        /// Prohibit use of Default Constructor.
        /// </summary>
        private CDtSetAuthorNameCommand() : this(string.Empty, null, null, -1, null, null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_modeKey">mode node name.</param>
        /// <param name="i_documentViewModel">document view model.</param>
        /// <param name="i_pdfModelFacade">PDF Model facade.</param>
        /// <param name="i_pageNumber">page number.</param>
        /// <param name="i_groupInfoList">target group list</param>
        /// <param name="i_annotationInfoList">target annotation list</param>
        /// <exception cref="ArgumentNullException">
        /// i_groupInfoList is null.
        /// i_annotationInfoList is null.
        /// </exception>
        public CDtSetAuthorNameCommand(
            string i_modeKey,
            CDtDocumentViewModel i_documentViewModel,
            CDtPDFModelFacade i_pdfModelFacade,
            int i_pageNumber,
            IList<CDtGroupInfo> i_groupInfoList,
            IList<CDtAbstractAnnotationInfo> i_annotationInfoList)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // The annotation list is checked before the group list, so when both are null the
            // exception names i_annotationInfoList. Each check logs the error before throwing.
            if (i_annotationInfoList == null)
            {
                CDtDefines.LOGGER.LogError("i_annotationInfoListにnullは渡せません", new object[] { i_annotationInfoList });
                throw new ArgumentNullException("i_annotationInfoList");
            }

            if (i_groupInfoList == null)
            {
                CDtDefines.LOGGER.LogError("i_groupInfoListにnullは渡せません", new object[] { i_groupInfoList });
                throw new ArgumentNullException("i_groupInfoList");
            }
            // These are shallow copies: the command gets its own list objects, but the info
            // objects inside are the caller's.
            m_groupInfoList = new List<CDtGroupInfo>(i_groupInfoList);
            m_annotationInfoList = new List<CDtAbstractAnnotationInfo>(i_annotationInfoList);
        }

        /// <summary>
        /// Do action of the command.
        /// </summary>
        /// <param name="i_parameter">a parameter used for action.</param>
        /// <returns>do data.</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // If SetPropertyData throws, result stays null, the finally block logs it as null, and
            // the exception goes on to the caller.
            CDtAnnotationUndoRedoCommandResult result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSetAnnotationPropertyCommand.DoAction", "Argument1 = {0}", i_parameter);
                // The copied annotation list gives the targets and AuthorName gives the property
                // kind. The last argument is passed as null. The list the facade returns becomes
                // the annotation list of the command result.
                IList<CDtAbstractAnnotationInfo> stampIdList = this.PdfModelFacade.SetPropertyData(this.TargetPageNumber, AnnotationPropertyType.AuthorName, this.m_annotationInfoList, null);
                result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, stampIdList);
            }
            finally
            {
                // This runs even when SetPropertyData fails. Afterwards the field is null, so any
                // later DoAction on the same instance passes null to SetPropertyData. Undo and
                // redo never read this field.
                if (this.m_annotationInfoList != null)
                {
                    this.m_annotationInfoList.Clear();
                    this.m_annotationInfoList = null;
                }

                CDtDefines.LOGGER.LogFunctionEnd("CDtSetAnnotationPropertyCommand.DoAction", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Execute undo.
        /// </summary>
        protected override CDtUndoRedoEditResult undo()
        {
            // Stays null if the facade throws, and is logged as null in the finally block.
            CDtAnnotationUndoRedoCommandResult result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSetAnnotationPropertyCommand.undo", null);
                IList<CDtAbstractAnnotationInfo> newAnnotations = null;
                // Passes true and receives the annotations restored by the undo through the out
                // parameter. The returned undo result is only used in the branch that has no
                // groups.
                CDtPDFModelUndoRedoResult undoResult = this.PdfModelFacade.Undo(true, out newAnnotations);
                // A non-empty group list chooses the Group drawing mode and ignores the IDs in
                // undoResult. For example, two group entries give a group result, and an empty
                // list gives a result with the IDs for TargetPageNumber.
                if ((this.m_groupInfoList != null) && (0 < this.m_groupInfoList.Count))
                {
                    result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, newAnnotations, Annotation.DataConvert.DtGroupDrawingMode.Group);
                }
                else
                {

                    // Only the IDs for this command's page are taken from the undo result, even if
                    // the facade reports other pages.
                    IList<uint> newAnnotationIDs = undoResult.GetAnnotationIDList(this.TargetPageNumber);
                    result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, newAnnotations, newAnnotationIDs);
                }
            }
            finally
            {
                // Logged whether or not the undo succeeded.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSetAnnotationPropertyCommand.undo", "Return = {0}", result);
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
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSetAnnotationPropertyCommand.redo", null);
                IList<CDtAbstractAnnotationInfo> newAnnotations = null;
                // Mirrors undo: passes true, gets the re-applied annotations through the out
                // parameter, and chooses the result form by the same group-list test.
                CDtPDFModelUndoRedoResult redoResult = this.PdfModelFacade.Redo(true, out newAnnotations);
                if ((this.m_groupInfoList != null) && (0 < this.m_groupInfoList.Count))
                {
                    result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, newAnnotations, Annotation.DataConvert.DtGroupDrawingMode.Group);
                }
                else
                {
                    // As in undo, only the IDs for TargetPageNumber are used.
                    IList<uint> newAnnotationIDs = redoResult.GetAnnotationIDList(this.TargetPageNumber);
                    result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, newAnnotations, newAnnotationIDs);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSetAnnotationPropertyCommand.redo", "Return = {0}", result);
            }
            return result;
        }
    }
}
