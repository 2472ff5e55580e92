/*
 * Holds the page index and object indexes that LE_DeleteObjectsCommand.DoAction passes to its
 * scheduled delete. Both values are set in the constructor and are exposed only through getters.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// オブジェクト削除コマンド用イベント引数
    /// </summary>
    public class LE_DeleteObjectsEventArgs : EventArgs
    {
        private int pageIndex;
        /// <summary>
        /// Stores the caller's list by reference, not a copy.
        /// </summary>
        private IList<int> objectIndexes;
        /// <summary>
        /// イベント引数のコンストラクタ
        /// </summary>
        /// <param name="pageIndex">描画オブジェクトのページインデックス</param>
        /// <param name="objectIndexes">描画オブジェクトのインデックス</param>
        public LE_DeleteObjectsEventArgs(int pageIndex, IList<int> objectIndexes)
        {
            this.pageIndex = pageIndex;
            this.objectIndexes = objectIndexes;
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
            // Returns the stored list unchanged. The command turns it into an array before calling
            // the model.
            get { return this.objectIndexes; }
        }
    }
}
