/*
 * Holds the page index, object indexes and X and Y displacements that
 * LE_MoveCopyObjectsCommand.DoAction passes to the scheduled MoveCopyObjects call. All four values
 * are set in the constructor, and only getters expose them.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// オブジェクト移動複写コマンド用イベント引数
    /// </summary>
    public class LE_MoveCopyObjectsEventArgs : EventArgs
    {
        private int pageIndex;
        /// <summary>
        /// Stores the caller's list by reference, so later changes to that list are visible here.
        /// </summary>
        private IList<int> objectIndexes;
        /// <summary>
        /// Passed unchanged as the X displacement of MoveCopyObjects. This class does not check its
        /// sign or range.
        /// </summary>
        private double x_Displacement;
        /// <summary>
        /// Passed unchanged as the Y displacement, next to the X value.
        /// </summary>
        private double y_Displacement;
        /// <summary>
        /// イベント引数のコンストラクタ
        /// </summary>
        /// <param name="pageIndex">描画オブジェクトのページインデックス</param>
        /// <param name="objectIndexes">描画オブジェクトのインデックス</param>
        /// <param name="x_Displacement">オブジェクトの描画X座標の移動量</param>
        /// <param name="y_Displacement">オブジェクトの描画Y座標の移動量</param>
        public LE_MoveCopyObjectsEventArgs(int pageIndex, IList<int> objectIndexes, double x_Displacement, double y_Displacement)
        {
            this.pageIndex = pageIndex;
            this.objectIndexes = objectIndexes;
            this.x_Displacement = x_Displacement;
            this.y_Displacement = y_Displacement;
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
            // Returns the stored list itself. The command copies it with ToArray before the model
            // call.
            get { return this.objectIndexes; }
        }
        /// <summary>
        /// オブジェクトの描画X座標の移動量を返す
        /// </summary>
        /// <returns desc="オブジェクトの描画X座標の移動量"></returns>
        public double X_Displacement
        {
            // Read by taskAction and given to the model exactly as stored.
            get { return this.x_Displacement; }
        }
        /// <summary>
        /// オブジェクトの描画Y座標の移動量を返す
        /// </summary>
        /// <returns desc="オブジェクトの描画Y座標の移動量"></returns>
        public double Y_Displacement
        {
            // Read by taskAction and given to the model exactly as stored.
            get { return this.y_Displacement; }
        }
    }
}
