/*
 * Holds the page index, object indexes and undo flag that LE_GroupObjectsCommand.DoAction passes
 * to the scheduled GroupObjects call. All three values are set once in the constructor and are
 * readable only through properties.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// オブジェクトグループ化コマンド用イベント引数
    /// </summary>
    public class LE_GroupObjectsEventArgs : EventArgs
    {
        private int pageIndex;
        /// <summary>
        /// Stores the caller's list by reference, not a copy.
        /// </summary>
        private IList<int> objectIndexes;
        /// <summary>
        /// Passed unchanged as the third argument to GroupObjects, where the same position receives
        /// false for groupings that are not recorded for undo.
        /// </summary>
        private bool canUndo;
        /// <summary>
        /// イベント引数のコンストラクタ
        /// </summary>
        /// <param name="pageIndex">描画オブジェクトのページインデックス</param>
        /// <param name="objectIndexes">描画オブジェクトのインデックス</param>
        /// <param name="canUndo">不可視設定の場合にUndo可能/不可</param>
        public LE_GroupObjectsEventArgs(int pageIndex, IList<int> objectIndexes, bool canUndo)
        {
            this.pageIndex = pageIndex;
            this.objectIndexes = objectIndexes;
            this.canUndo = canUndo;
        }
        /// <summary>
        /// コンストラクタで設定された描画オブジェクトのページインデックスを返す
        /// </summary>
        /// <returns desc="描画オブジェクトのページインデックス"></returns>
        public int PageIndex
        {
            get { return this.pageIndex; }
        }
        /// <summary>
        /// 描画オブジェクトのインデックスを返す
        /// </summary>
        /// <returns desc="描画オブジェクトのインデックス"></returns>
        public IList<int> ObjectIndexes
        {
            get { return this.objectIndexes; }
        }
        /// <summary>
        /// 不可視設定の場合にUndo可能/不可
        /// </summary>
        /// <returns desc="不可視設定の場合にUndo可能/不可"></returns>
        public bool CanUndo
        {
            // Read once by the command's taskAction; nothing in this class changes it after
            // construction.
            get { return this.canUndo; }
        }
    }
}
