/*
 * Base class for undoable edits, built as a template. The public Do, Undo and Redo methods log
 * entry, run the optional preparation action, and then call the matching abstract DoAction,
 * UndoAction or RedoAction supplied by a subclass. Every constructor chains to the three-argument
 * one, which by default sets the page index to -1, the preparation action to null and the
 * print-check flag to false. The preparation action runs before each of the three operations, not
 * only the first Do.
 */
using System;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
    /// <summary>
    /// Undo/Redoパターン
    /// </summary>
    public abstract class CDtUndoRedoCommand
    {
        /// <summary>
        /// 編集に入る前に行われます
        /// </summary>
        private Action _PrepareEditVariableLibraryAction;

        /// <summary>
        /// ページインデックス
        /// </summary>
        public int PageIndex { get; protected set; }

        /// <summary>
        /// Set once by the constructor and readable publicly; the private setter keeps it fixed
        /// after construction.
        /// </summary>
        public Boolean NeedCheckCanVariablePrint { get; private set; }

        internal abstract void DoAction();

        internal abstract void UndoAction();

        internal abstract void RedoAction();
        
        /// <summary>
        /// A command built this way has no page, so PageIndex stays at -1.
        /// </summary>
        internal CDtUndoRedoCommand(Action prepareEditVariableLibraryAction)
            : this(-1, prepareEditVariableLibraryAction, false)
        {
           
        }

        internal CDtUndoRedoCommand(int pageIndex)
            : this(pageIndex, null, false)
        {
            
        }

        internal CDtUndoRedoCommand(bool needCheckCanVariablePrint)
            : this(-1, null, needCheckCanVariablePrint)
        {
           
        }

        internal CDtUndoRedoCommand(int pageIndex, Action prepareEditVariableLibraryAction)
            : this(pageIndex, prepareEditVariableLibraryAction, false)
        {
            
        }

        internal CDtUndoRedoCommand(int pageIndex, Action prepareEditVariableLibraryAction, Boolean needCheckCanVariablePrint)
        {
            this.PageIndex = pageIndex;

            this._PrepareEditVariableLibraryAction = prepareEditVariableLibraryAction;

            this.NeedCheckCanVariablePrint = needCheckCanVariablePrint;
          
        }


        /// <summary>
        /// 実行
        /// </summary>
        public void Do()
        {
            try
            {
                // The logged name uses the runtime subclass name from GetType, so log entries
                // identify the concrete command.
                CDtDefines.Logger.LogFunctionStart(String.Concat(this.GetType().Name, ".", System.Reflection.MethodBase.GetCurrentMethod().Name), null, null);

                
                if (this._PrepareEditVariableLibraryAction != null)
                {
                    // If the preparation action throws, DoAction is skipped, the exception
                    // propagates, and the finally block still writes the end log entry.
                    this._PrepareEditVariableLibraryAction();
                }

                DoAction();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(String.Concat(this.GetType().Name, ".", System.Reflection.MethodBase.GetCurrentMethod().Name), null, null);
            }
        }


        /// <summary>
        /// 実行を元に戻します
        /// </summary>
        public void Undo()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(String.Concat(this.GetType().Name, ".", System.Reflection.MethodBase.GetCurrentMethod().Name), null, null);

                
                // Undo runs the same preparation as Do, so whatever that preparation sets up is in
                // place before the change is reversed.
                if (this._PrepareEditVariableLibraryAction != null)
                {
                    this._PrepareEditVariableLibraryAction();
                }

                UndoAction();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(String.Concat(this.GetType().Name, ".", System.Reflection.MethodBase.GetCurrentMethod().Name), null, null);
            }
        }

        /// <summary>
        /// 元に戻したものを実行しなおし
        /// </summary>
        public void Redo()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(String.Concat(this.GetType().Name, ".", System.Reflection.MethodBase.GetCurrentMethod().Name), null, null);

               
                // Redo also runs the preparation first, and if it throws, RedoAction is skipped
                // while the end log entry is still written.
                if (this._PrepareEditVariableLibraryAction != null)
                {
                    this._PrepareEditVariableLibraryAction();
                }

                RedoAction();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(String.Concat(this.GetType().Name, ".", System.Reflection.MethodBase.GetCurrentMethod().Name), null, null);
            }
        }


    }
}
