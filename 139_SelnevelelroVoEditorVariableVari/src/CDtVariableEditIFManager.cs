/*
 * Forwards variable-field edits to a CDtVariableEditIF, wrapping each call in an action that is
 * handed to CDtModelTaskFactory.RunNew with the document model's TaskScheduler. Methods that
 * return a value capture it in a local that is assigned inside the lambda. StartUndoRedoGroup
 * forwards to the edit interface on that scheduler. EndUndoRedoGroup builds a
 * CDtUndoRedoVariableEditCommand, runs it once, and registers it with the undo/redo manager only
 * when it reports an edit. All three collaborators are fixed at construction and shared by every
 * method.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Selnevel.elroVo.Editor.Variable.VariableLib;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
// 004 CDtUndoRedoManager (the editor parameter's, which keeps CDtUndoRedoCommand steps), not 082's of VariableLib.Common
using CDtUndoRedoManager = Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtUndoRedoManager;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor
{
    /// <summary>
    ///     vDocumentInterface に対しての操作を代行するクラスです。
    ///     各操作処理を、ドキュメントの専用スレッドで実行するための窓口クラスです。
    /// </summary>
    public class CDtVariableEditIFManager
    {
        // =====================================================================
        // フィールド変数
        // =====================================================================

        /// <summary>
        ///     vDocumentInterface
        /// </summary>
        private CDtVariableEditIF m_VariableEditIF;

        /// <summary>
        ///     ドキュメントビューモデル
        /// </summary>
        private CDtDocumentViewModel m_DocumentViewModel;

        /// <summary>
        ///     UnDo/ReDo マネージャー
        /// </summary>
        private CDtUndoRedoManager m_UndoRedoManager;


        // =====================================================================
        // 内部メソッド
        // =====================================================================

        /// <summary>
        ///     コンストラクタです。
        /// </summary>
        /// <param name="documentViewModel"></param>
        internal CDtVariableEditIFManager(CDtVariableEditIF variableEditIF, CDtDocumentViewModel documentViewModel, CDtUndoRedoManager undoRedoManager)
        {
            // The references are stored as given, with no null check, so a null argument only
            // surfaces when an operation dereferences it.
            m_VariableEditIF = variableEditIF;
            m_DocumentViewModel = documentViewModel;
            m_UndoRedoManager = undoRedoManager;
        }

        /// <summary>
        /// ret starts as null and is set only inside the lambda, so the caller gets the new field
        /// only if the action has run by the time RunNew returns; otherwise it gets null.
        /// </summary>
        internal CDtField AddField(int pageIndex, CDtFieldProperty i_FieldProperty)
        {
            CDtField ret = null;
            Action action = () =>
                {
                    ret = m_VariableEditIF.AddField(pageIndex, i_FieldProperty);
                };

            // The scheduler is looked up again on every call through
            // DocumentViewModel.DocumentModel, rather than being cached in a field.
            CDtModelTaskFactory.RunNew(m_DocumentViewModel.DocumentModel.TaskScheduler, action);

            return ret;
        }

        /// <summary>
        /// This uses the same capture pattern as AddField: the returned collection stays null
        /// unless the action has completed when RunNew returns.
        /// </summary>
        internal Collection<object> CancelUndoRedoBuffer()
        {
            Collection<object> ret = null;

            Action action = () =>
            {
                ret = m_VariableEditIF.CancelUndoRedoBuffer();
            };

            CDtModelTaskFactory.RunNew(m_DocumentViewModel.DocumentModel.TaskScheduler, action);

            return ret;
        }

        /// <summary>
        /// The page index and insert index go through unchanged, with no range check at this level.
        /// </summary>
        internal void ChangeFieldOrder(int pageIndex, CDtField i_Field, int i_InsertIndex)
        {
            Action action = () =>
            {
                m_VariableEditIF.ChangeFieldOrder(pageIndex, i_Field, i_InsertIndex);
            };

            CDtModelTaskFactory.RunNew(m_DocumentViewModel.DocumentModel.TaskScheduler, action);
        }

        /// <summary>
        /// The field and page index are forwarded as they are; whether the field belongs to that
        /// page is not checked here.
        /// </summary>
        internal void DeleteField(int pageIndex, CDtField i_Field)
        {
            Action action = () =>
            {
                m_VariableEditIF.DeleteField(pageIndex, i_Field);
            };

            CDtModelTaskFactory.RunNew(m_DocumentViewModel.DocumentModel.TaskScheduler, action);
        }

        /// <summary>
        /// Unlike the other operations, this action is invoked directly on the calling thread with
        /// a null parameter, which the body ignores, and it is not passed to RunNew.
        /// </summary>
        internal void EndUndoRedoGroup()
        {
            // ---------------------------------------------------------------------
            // Undo/Redo
            // ---------------------------------------------------------------------
            Action<object> action = (parameter) =>
            {
                CDtUndoRedoVariableEditResult undoResult = null;
                // A new command is built on each call and bound to the current view model and edit
                // interface.
                CDtUndoRedoVariableEditCommand undoCommand = new CDtUndoRedoVariableEditCommand(m_DocumentViewModel, m_VariableEditIF);

                // Undo データ取得
                undoResult = undoCommand.Do(null) as CDtUndoRedoVariableEditResult;
                // The command is registered only when Do returns a CDtUndoRedoVariableEditResult
                // whose Edited is true. A null result, a result of another type (the as-cast gives
                // null) or Edited false discards the command, so the manager gets no step for an
                // unchanged group.
                if (undoResult != null && undoResult.Edited == true)
                {
                    // Redo データ追加
                    m_UndoRedoManager.AddCommand(undoCommand);
                }

            };
            action(null);
        }

        internal void SetFieldDecorationSetting(CDtField i_Field, CDtFieldDecorationSetting i_FieldDecorationSetting)
        {
            Action action = () =>
            {
                m_VariableEditIF.SetFieldDecorationSetting(i_Field, i_FieldDecorationSetting);
            };

            CDtModelTaskFactory.RunNew(m_DocumentViewModel.DocumentModel.TaskScheduler, action);
        }

        internal void SetFieldName(CDtField i_Field, string i_FieldName)
        {
            Action action = () =>
            {
                m_VariableEditIF.SetFieldName(i_Field, i_FieldName);
            };
        
            CDtModelTaskFactory.RunNew(m_DocumentViewModel.DocumentModel.TaskScheduler, action);
        }

        internal void SetFieldPositionSetting(CDtField i_Field, CDtFieldPositionSetting i_FieldPositionSetting)
        {
            Action action = () =>
            {
                // CurrentPageIndex is read inside the lambda, so the page index is whatever it is
                // when the action runs on the scheduler, not when this method is called. The other
                // setters here pass no page index at all.
                m_VariableEditIF.SetFieldPositionSetting(m_DocumentViewModel.CurrentPageIndex, i_Field, i_FieldPositionSetting);
            };

            CDtModelTaskFactory.RunNew(m_DocumentViewModel.DocumentModel.TaskScheduler, action);
            
        }

        internal void SetImageSetting(CDtImageField i_ImageField, CDtImageSetting i_ImageSetting)
        {
            Action action = () =>
            {
                m_VariableEditIF.SetImageSetting(i_ImageField, i_ImageSetting);
            };

            CDtModelTaskFactory.RunNew(m_DocumentViewModel.DocumentModel.TaskScheduler, action);
        }

        /// <summary>
        /// The XAML string is forwarded as-is, without parsing or validation here.
        /// </summary>
        internal void SetStringRTBXaml(CDtTextField i_TextField, string i_RTBXAMLStr)
        {
            Action action = () =>
            {
                m_VariableEditIF.SetStringRTBXaml(i_TextField, i_RTBXAMLStr);
            };

            CDtModelTaskFactory.RunNew(m_DocumentViewModel.DocumentModel.TaskScheduler, action);

        }

        internal void SetTextPositionSetting(CDtTextField i_TextField, CDtTextPositionSetting i_TextPositionSetting)
        {
            Action action = () =>
            {
                m_VariableEditIF.SetTextPositionSetting(i_TextField, i_TextPositionSetting);
            };

            CDtModelTaskFactory.RunNew(m_DocumentViewModel.DocumentModel.TaskScheduler, action);

        }

        /// <summary>
        /// Only the edit interface's StartUndoRedoGroup is called. The undo manager is touched only
        /// in EndUndoRedoGroup, when the resulting command is added.
        /// </summary>
        internal void StartUndoRedoGroup()
        {
            Action action = () =>
            {
                m_VariableEditIF.StartUndoRedoGroup();
            };

            CDtModelTaskFactory.RunNew(m_DocumentViewModel.DocumentModel.TaskScheduler, action);
        }


    }
}
