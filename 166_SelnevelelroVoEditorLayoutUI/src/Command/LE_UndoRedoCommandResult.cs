/*
 * Result that the layout editor commands return from undo and redo. It tells the caller which page
 * was affected and, optionally, which objects to select. Both constructors pass the edit mode key
 * to the base result and set ReturnModeUndo and ReturnModeRedo to true. The two-argument form
 * leaves the selection null; the three-argument form stores the given array.
 */
using System;
using System.ComponentModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public  class LE_UndoRedoCommandResult : CDtUndoRedoEditResult
    {
        /// <summary>
        /// Used with Method_ID in LE_Exception to tag constructor errors.
        /// </summary>
        private const int CLASS_ID = 58;

        private int affectedPageIndex;
        private int[] selectedObjectIndexes;

        public int AffectedPageIndex
        {
            get
            {
                return this.affectedPageIndex;
            }
        }

        /// <summary>
        /// 取り消したコマンドで編集したオブジェクト
        /// </summary>
        /// <returns></returns>
        internal int[] GetSelectObjectIndexes()
        {
            // Returns null when the result was built with the two-argument constructor, so callers
            // must allow for that case.
            return this.selectedObjectIndexes;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="editModeKey"></param>
        /// <param name="affectedPageIndex"></param>
        public LE_UndoRedoCommandResult(
            string editModeKey,
            int affectedPageIndex)
            : base(editModeKey)
        {
            try
            { 
                this.affectedPageIndex = affectedPageIndex;
                this.ReturnModeUndo = true;
                this.ReturnModeRedo = true;
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.LE_UndoRedoCommandResult_1, ex, true);
                LE_Defines.LogErrorException(re);
                throw re;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="editModeKey"></param>
        /// <param name="affectedPageIndex"></param>
        public LE_UndoRedoCommandResult(
            string editModeKey,
            int affectedPageIndex,
            int[] selectedObjectIndexes)
            : base(editModeKey)
        {
            try
            { 
                this.affectedPageIndex = affectedPageIndex;
                // The array is stored, not copied, so later changes by the caller are visible
                // through GetSelectObjectIndexes.
                this.selectedObjectIndexes = selectedObjectIndexes;

                this.ReturnModeUndo = true;
                this.ReturnModeRedo = true;
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.LE_UndoRedoCommandResult_2, ex, true);
                LE_Defines.LogErrorException(re);
                throw re;
            }
        }

        /// <summary>
        /// The order gives the two-argument constructor id 0 and the three-argument constructor id
        /// 1 in logged errors.
        /// </summary>
        private enum Method_ID
        {
            LE_UndoRedoCommandResult_1,
            LE_UndoRedoCommandResult_2,
        }
    }
}
