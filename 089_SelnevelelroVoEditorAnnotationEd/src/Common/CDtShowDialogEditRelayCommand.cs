/*
 * A CDtEditRelayCommand for commands that open a dialog, tied to one annotation status view model.
 * Each constructor passes the view model's ParameterForRelayCommandCanExecute to the base and adds
 * DocumentCastIsEditable to the disable flags when the document is not editable at construction
 * time. CanExecute is overridden to allow the command only after startup and while no output is
 * running, and then asks the optional predicate.
 */
using System;

using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// ダイアログを表示する場合はこちら
    /// </summary>
    internal class CDtShowDialogEditRelayCommand : CDtEditRelayCommand
    {
        /// <summary>
        /// 注釈編集Viewの状態をまとめた物
        /// </summary>
        private CDtAnnotationStatusViewModel m_annotationStatusViewModel;

        /// <summary>
        /// 実行可否判定
        /// </summary>
        private Predicate<object> m_canExecute;

        /// <summary>
        /// i_annotationStatusVM is dereferenced while building the base call, so a null view model
        /// fails before this body runs; with no predicate, CanExecute rests on the status checks
        /// alone.
        /// </summary>
        public CDtShowDialogEditRelayCommand(
            Action<object> i_execute,
            CDtAnnotationStatusViewModel i_annotationStatusVM,
            DtEditSubject i_editSubject,
            DtEditRelayCommandFunction i_disablefunction)
            : base(i_execute, i_annotationStatusVM.ParameterForRelayCommandCanExecute, i_editSubject,
                    affectIsEditableDocument(i_annotationStatusVM, i_disablefunction))
        {
            m_annotationStatusViewModel = i_annotationStatusVM;
        }

        public CDtShowDialogEditRelayCommand(
            Action<object> i_execute,
            Predicate<object> i_canExecute,
            CDtAnnotationStatusViewModel i_annotationStatusVM,
            DtEditSubject i_editSubject,
            DtEditRelayCommandFunction i_disablefunction)
            : base(i_execute, i_canExecute, i_annotationStatusVM.ParameterForRelayCommandCanExecute,
                    i_editSubject, affectIsEditableDocument(i_annotationStatusVM, i_disablefunction))
        {
            // The predicate is kept here as well as passed to the base, because the CanExecute
            // override calls it directly.
            m_canExecute = i_canExecute;
            m_annotationStatusViewModel = i_annotationStatusVM;
        }

        /// <summary>
        /// Also passes i_canExecuteReferenceScope to the base; the CanExecute override here does
        /// not use it.
        /// </summary>
        public CDtShowDialogEditRelayCommand(
            Action<object> i_execute,
            Predicate<object> i_canExecute,
            CDtAnnotationStatusViewModel i_annotationStatusVM,
            DtEditSubject i_editSubject,
            DtEditRelayCommandFunction i_disablefunction,
            DtCanExecuteReferenceScope i_canExecuteReferenceScope)
            : base(i_execute, i_canExecute, i_annotationStatusVM.ParameterForRelayCommandCanExecute,
                    i_canExecuteReferenceScope, i_editSubject, affectIsEditableDocument(i_annotationStatusVM, i_disablefunction))
        {
            m_canExecute = i_canExecute;
            m_annotationStatusViewModel = i_annotationStatusVM;
        }

        /// <summary>
        /// base.CanExecute is not called, so the result comes only from the checks below and the
        /// stored predicate.
        /// </summary>
        public override Boolean CanExecute(Object i_parameter)
        {
            Boolean canExecute = false;
            if (m_annotationStatusViewModel != null && !m_annotationStatusViewModel.Common.IsStarting)
            {
                CDtCommonStatusViewModel commonStatus = m_annotationStatusViewModel.ParameterForRelayCommandCanExecute;
                // DocumentViewModel is cast directly to CDtOutputDocumentViewModel, so any other
                // type there throws InvalidCastException instead of giving false.
                if (commonStatus != null &&
                    commonStatus.DocumentViewModel != null &&
                    !((CDtOutputDocumentViewModel)commonStatus.DocumentViewModel).IsOutputting)
                {
                    canExecute = true;
                    if (m_canExecute != null)
                    {
                        // The predicate can only narrow the result, since it is asked only after
                        // every status check has passed.
                        canExecute = m_canExecute(i_parameter);
                    }
                }
            }
            return canExecute;
        }

        private static DtEditRelayCommandFunction affectIsEditableDocument(
            CDtAnnotationStatusViewModel i_annotationStatusVM,
            DtEditRelayCommandFunction i_disablefunction)
        {
            // The editable state is read once, when the command is built, so the flags the base
            // gets do not follow later changes to IsEditableDocument; for a read-only document the
            // given flags come back with DocumentCastIsEditable ORed in, otherwise unchanged.
            DtEditRelayCommandFunction disablefunction = i_disablefunction;
            if (i_annotationStatusVM != null)
            {
                if (i_annotationStatusVM.Common.IsEditableDocument == false)
                {
                    disablefunction |= DtEditRelayCommandFunction.DocumentCastIsEditable;
                }
            }
            return disablefunction;
        }
    }
}
